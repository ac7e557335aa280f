/*
 * Checks the NavigationSetters helpers on a five-button grid, three wide, whose last row is short.
 */
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class WidgetRulesTests
{
    [Fact]
    public void GridNavigationLinksNeighboursAndEdges()
    {
        Engine.Reset();
        List<Selectable> grid = Enumerable.Range(0, 5).Select(i => new GameObject("b" + i, typeof(Button)).GetComponent<Selectable>()).ToList();
        Selectable below = new GameObject("below", typeof(Button)).GetComponent<Selectable>();

        // Three columns give rows 0 1 2 and 3 4, so 4 goes up to 1, 2 has no right neighbour, and
        // each column's bottom cell, 2 included, goes down to the extra button.
        NavigationSetters.SetterSelectable(grid, 3);
        NavigationSetters.SideSetter(grid, below, PositionSide.Down, 3);

        Assert.Same(grid[1], grid[0].navigation.selectOnRight);
        Assert.Same(grid[3], grid[0].navigation.selectOnDown);
        Assert.Same(grid[1], grid[4].navigation.selectOnUp);
        Assert.Null(grid[2].navigation.selectOnRight);
        Assert.Same(below, grid[2].navigation.selectOnDown);
        Assert.Same(below, grid[4].navigation.selectOnDown);
    }
}
