using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static DebugToolTests;
using static Scene;

/// <summary>The widget library: expanders, lists and navigation, drag and drop, value controls, selectors.</summary>
public class WidgetTests
{
    /// <summary>
    /// Runs the click handlers on the component's object as the event system would, with the left
    /// button unless another is given; the event is built on EventSystem.current, so an EventSystem
    /// must exist first.
    /// </summary>
    static void Click(Component c, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current) { button = button }, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>An expander on its own selectable, set up as the editor sets a new one.</summary>
    static T Expander<T>(string name, Component parent = null, bool active = true) where T : Component
    {
        // The object is switched off before the expander is added, so it is not enabled until both
        // setup methods have wired its control components. The methods are looked up by name, so
        // each type used here must declare both publicly, or Invoke is reached on a null method
        // and throws.
        Image image = Add<Image>(name, parent);
        image.gameObject.SetActive(false);
        T e = image.gameObject.AddComponent<T>();
        e.GetType().GetMethod("ResetControlComponents").Invoke(e, null);
        e.GetType().GetMethod("SetControlComponents").Invoke(e, null);
        image.gameObject.SetActive(active);
        return e;
    }

    [Fact]
    public void ButtonExpanderPassesClicksAndSubmitsToTheListenersWiredInTheInspector()
    {
        Play.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        coreButtonExpander ok = Expander<coreButtonExpander>("Ok");
        Text label = Add<Text>("Label", ok);
        ok.LabelTarget = label;
        // The index shows in the event: the inspector listener below hears "click Ok2", the
        // object's name followed by 2.
        ok.buttonIndex = 2;
        List<string> heard = new List<string>();
        ok.AddClick(e => heard.Add("added"));
        Click(ok);
        Assert.Equal(new[] { "added" }, heard);
        heard.Clear();
        UnityEventTools.AddPersistentListener(ok.GetClick(), e => heard.Add("click " + e.selectTarget.name + e.buttonIndex));
        Click(ok);
        // The listener wired as in the inspector is heard before the one added from code.
        Assert.Equal(new[] { "click Ok2", "added" }, heard);
        heard.Clear();
        // None of the next four clicks reaches a listener: a right click, a click while not
        // interactable, one with enableClick off and one with enabledEvent off.
        Click(ok, PointerEventData.InputButton.Right);
        ok.interactable = false;
        Click(ok);
        ok.interactable = true;
        ok.enableClick = false;
        // With clicks disabled, the label is expected to be the default Color, fully transparent
        // black.
        Assert.Equal(new Color(), label.color);
        Click(ok);
        ok.enableClick = true;
        ok.enabledEvent = false;
        Click(ok);
        ok.enabledEvent = true;
        Assert.Empty(heard);

        // With no submit listener yet, a submit is heard by both click listeners.
        ExecuteEvents.Execute(ok.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        Assert.Equal(new[] { "click Ok2", "added" }, heard);
        UnityEventTools.AddPersistentListener(ok.GetOnSubmit(), e => heard.Add("submit"));
        ExecuteEvents.Execute(ok.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        Assert.Equal("submit", heard.Last());

        ok.AddOnSelect(e => heard.Add("select " + e.buttonIndex));
        // Selecting the inner button reports the expander's index, 2, and records its object in
        // both static targets, which all expanders share.
        ok.ButtonTarget.Select();
        Assert.Equal("select 2", heard.Last());
        Assert.Same(ok.gameObject, coreExpanderEventBase.selectTarget);
        Assert.Same(ok.gameObject, coreExpanderEventBase.backupSelectTarget);

        // A slider takes no clicks; it passes its selection on.
        coreSliderExpander volume = Expander<coreSliderExpander>("Volume");
        UnityEventTools.AddPersistentListener(volume.GetClick(), e => heard.Add("slider click"));
        volume.AddOnSelect(e => heard.Add("slider select"));
        Click(volume);
        volume.ButtonTarget.Select();
        // Only the slider's select is heard; its click added nothing between the two entries.
        Assert.Equal(new[] { "select 2", "slider select" }, heard.Skip(heard.Count - 2));

        // Listeners added from code hear the pointer come and go.
        ok.enableEnter = ok.enableExit = true;
        ok.AddEnter(e => heard.Add("enter"));
        ok.AddExit(e => heard.Add("exit"));
        // The pointer handlers are called directly, without routing through the EventSystem.
        ok.OnPointerEnter(new PointerEventData(EventSystem.current));
        ok.OnPointerExit(new PointerEventData(EventSystem.current));
        Assert.Equal(new[] { "enter", "exit" }, heard.Skip(heard.Count - 2));

        // Disabled on a chosen state, a sprite-swap button keeps that state's sprite.
        Sprite pressed = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
        ok.ButtonTarget.transition = Selectable.Transition.SpriteSwap;
        ok.ButtonTarget.spriteState = new SpriteState { pressedSprite = pressed };
        // The chosen state's sprite is expected on the image's overrideSprite.
        ok.SetButtonDisable(coreExpanderEventBase.SelectionState.Pressed);
        Assert.Same(pressed, ok.ButtonTarget.image.overrideSprite);
    }

    [Fact]
    public void GroupedTogglesKeepOneOnAndOnlyTheOthersTakeClicks()
    {
        Play.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        ToggleGroup group = Add<ToggleGroup>("Group");
        List<string> heard = new List<string>();
        // Both tabs are children of the group object and join it through their inner toggles, and
        // each reports its own name when clicked.
        coreToggleExpander[] tabs = new[] { "A", "B" }.Select(n => Expander<coreToggleExpander>(n, group)).ToArray();
        foreach (coreToggleExpander t in tabs)
        {
            t.ButtonTarget.group = group;
            UnityEventTools.AddPersistentListener(t.GetClick(), e => heard.Add(e.selectTarget.name));
        }
        // The second click on the tab that is already on is not heard, so heard holds only A and
        // B, and B is left on alone.
        Click(tabs[0]);
        Engine.Step();
        Click(tabs[0]);
        Click(tabs[1]);
        Assert.Equal(new[] { "A", "B" }, heard);
        Assert.Equal(new[] { false, true }, tabs.Select(t => t.isOn));
        // Switched on by name, A is then read back as index 0, its place in the group.
        coreToggleExpander.SetToggleGroup(group, "A");
        Assert.Equal(0, coreToggleExpander.GetToggle(group));

        // Buttons acting as toggles: the group's owner switches on the clicked one only.
        coreButtonToggleExpander owner = Expander<coreButtonToggleExpander>("Owner", null, false);
        owner.gameObject.SetActive(true);
        coreButtonToggleExpander[] items = new[] { "X", "Y" }.Select(n =>
        {
            coreButtonToggleExpander b = Expander<coreButtonToggleExpander>(n, null, false);
            Set(b, "_ToggleGroup", owner);
            Set(b, "_Toggle", Add<RectTransform>("Check", b).gameObject);
            b.gameObject.SetActive(true);
            return b;
        }).ToArray();
        Assert.False(items[0].transform.Find("Check").gameObject.activeSelf);
        // Clicking Y makes it the owner's current choice, and only Y is on with its check mark
        // shown.
        Click(items[1]);
        Assert.Same(items[1], owner.SelectToggleGroup);
        Assert.Equal(new[] { false, true }, items.Select(b => b.IsOn && b.transform.Find("Check").gameObject.activeSelf));

        // Receivers report to their expander: a click marks one, a select moves its selection.
        coreSelectedEventExpander pages = Add<coreSelectedEventExpander>("Pages");
        Set(pages, "_selectOnce", true);
        UnityEventTools.AddPersistentListener(pages.OnSelectEvent, e => heard.Add("page " + e.buttonIndex));
        // Three page buttons, each with a receiver that reports to pages under the same index as
        // its button.
        coreSelectedEventReciever[] marks = Enumerable.Range(0, 3).Select(i =>
        {
            coreButtonExpander b = Expander<coreButtonExpander>("Page" + i, null, false);
            b.buttonIndex = i;
            coreSelectedEventReciever r = b.gameObject.AddComponent<coreSelectedEventReciever>();
            r.SetReciever(pages);
            r.recieverIndex = i;
            b.gameObject.SetActive(true);
            return r;
        }).ToArray();
        // A click marks only the clicked receiver.
        Click(marks[2]);
        Assert.Equal(new[] { false, false, true }, marks.Select(m => m.IsOn));
        marks[1].GetComponent<Button>().Select();
        Assert.Equal("page 1", heard.Last());
        // 7 is past the three receivers, so the select lands on the last one, index 2.
        pages.SetSelectIndex(7);
        Assert.Equal("page 2", heard.Last());
    }

    /// <summary>A list row as the list expects one: it draws the item it is given.</summary>
    class Row : MonoBehaviour, ICoreSimpleListExpander
    {
        /// <summary>
        /// Null for a row with nothing to draw, as past the end of the data.
        /// </summary>
        public object item;
        public void OnDrawData(object dat, bool en, int index) { item = dat; }
    }

    [Fact]
    public void ListScrollsItsRowsOverTheDataAndReportsTheSelectedItem()
    {
        Play.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        GameObject prefab = new GameObject("Row", typeof(RectTransform), typeof(coreButtonExpander), typeof(Row));
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
        Engine.RegisterResource("Row", prefab);
        // Built inactive, so its selected-event expander, prefab, 2 by 2 layout and scroll bar are
        // all set before it starts.
        coreSimpleListExpander list = Inactive<RectTransform>("List").gameObject.AddComponent<coreSimpleListExpander>();
        GameObject go = list.gameObject;
        Set(list, "_selectedEventExpander", go.GetComponent<coreSelectedEventExpander>());
        Set(list, "_Prefab", prefab);
        Set(list, "_ListCounts", new Vector2(2f, 2f));
        Slider bar = Add<Slider>("Bar");
        Set(list, "_slider", bar);
        object chosen = null;
        // The list hears its rows' selection from code, which runs only along with an inspector listener.
        UnityEventTools.AddPersistentListener(list.selectedEventExpander.OnSelectEvent, e => { });
        UnityEventTools.AddPersistentListener(Get<coreButtonEvent>(list, "m_OnSelect"), e => chosen = list.ListData);
        go.SetActive(true);
        // Reads the item each visible row was last given, in row order.
        object[] Shown() { return list.buff.Select(r => r.GetComponent<Row>().item).ToArray(); }

        // Seven items in rows of two fill four lines, and two lines show, so the first four items
        // appear and the bar's maximum is 4 - 2 = 2.
        list.SetDatas(Enumerable.Range(0, 7).Select(i => (object)("item" + i)).ToList(), true);
        Assert.Equal(new object[] { "item0", "item1", "item2", "item3" }, Shown());
        Assert.Equal(2f, bar.maxValue);
        // Rows are two wide, so down from row 0 is row 2.
        Assert.Same(list.buff[2].GetComponent<Selectable>(), list.buff[0].GetComponent<Selectable>().navigation.selectOnDown);
        list.buff[3].GetComponent<Selectable>().Select();
        Assert.Equal("item3", chosen);

        // A downward scroll of one moves the view by one line: items 2 to 5 show, and the
        // still-selected fourth row now holds item5.
        list.OnScroll(new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0f, -1f) });
        Assert.Equal(new object[] { "item2", "item3", "item4", "item5" }, Shown());
        Assert.Equal("item5", list.ListData);
        list.buff[2].GetComponent<Selectable>().Select();
        Assert.Equal("item4", chosen);
        // Selecting the list's targetDown child scrolls one more line, to the end: the fourth row
        // has no item and draws null, and the bar sits at its maximum of 2.
        list.transform.Find("targetDown").GetComponent<Selectable>().Select();
        Assert.Equal(new object[] { "item4", "item5", "item6", null }, Shown());
        Assert.Equal(2f, bar.value);
        Assert.Equal(6, list.GetViewCount(list.buff[2]));
        // Scrolled to item 5 at the end, the view starts at item 4, so the selection goes to row
        // 1.
        list.SetScrollIndex(5);
        Assert.Same(list.buff[1].GetComponent<Selectable>(), list.selectedEventExpander.SelectSelectable);
        Assert.True(list.IsEnd);
    }

    [Fact]
    public void NavigationTabsAndSelectionHandoffsFollowTheirSettings()
    {
        Play.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        // Built inactive, so the buttons and the loop flag are set before the row links them.
        coreNavigationSetExpander row = Inactive<coreNavigationSetExpander>("Row");
        Button[] buttons = Enumerable.Range(0, 3).Select(i => Add<Button>("B" + i, row)).ToArray();
        Set(row, "_select", buttons.Cast<Selectable>().ToArray());
        Set(row, "_loop", true);
        row.gameObject.SetActive(true);
        // With looping on, left from the first button wraps to the last.
        Assert.Same(buttons[1], buttons[0].navigation.selectOnRight);
        Assert.Same(buttons[2], buttons[0].navigation.selectOnLeft);

        // A matrix with its row count left at 0 (the inspector's default) sets up without an error.
        coreNavigationSetExpander matrix = Inactive<coreNavigationSetExpander>("Matrix");
        Button[] cells = Enumerable.Range(0, 2).Select(i => Add<Button>("C" + i, matrix)).ToArray();
        Set(matrix, "_select", cells.Cast<Selectable>().ToArray());
        Set(matrix, "_selectSide", coreNavigationSetExpander.PositionSides.Matrix);
        matrix.gameObject.SetActive(true);
        Assert.Empty(Engine.Errors);

        // A list made from a prefab: one row per entry, stacked and linked top to bottom.
        coreListHandler lists = Add<coreListHandler>("Lists");
        Set(lists, "m_ListPanel", Add<RectTransform>("ListPanel", lists).gameObject);
        GameObject line = new GameObject("Line", typeof(RectTransform), typeof(Button));
        line.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 30f);
        Engine.RegisterResource("Line", line);
        Set(lists, "m_listPrefab", line);
        List<int> made = new List<int>();
        // DrawList passes each new row's index to the callback.
        lists.DrawList(3, d => made.Add(d.index));
        Assert.Equal(new[] { 0, 1, 2 }, made);
        // Three 30-unit rows give a 90-unit panel, and the third row sits 2 x 30 = 60 down.
        Assert.Equal(90f, lists.transform.Find("ListPanel").GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(new Vector2(0f, -60f), lists.Lists[2].GetComponent<RectTransform>().anchoredPosition);
        Assert.Same(lists.Lists[2].GetComponent<Selectable>(), lists.Lists[1].GetComponent<Selectable>().navigation.selectOnDown);

        // Tabs: the chosen one is locked, the others are linked to each other.
        coreTabExpander tabs = Inactive<coreTabExpander>("Tabs");
        // Each tab's button and lock image are set by name before the tab set starts.
        List<LockedButton2> tab = Enumerable.Range(0, 3).Select(i =>
        {
            LockedButton2 t = Add<LockedButton2>("Tab" + i, tabs);
            Set(t, "_ButtonTarget", t.GetComponent<Button>());
            Set(t, "_LockedImage", Add<RectTransform>("Lock", t).gameObject);
            return t;
        }).ToList();
        Set(tabs, "_button", tab);
        int clicked = -1;
        // Added from code to the set's click event, which reports the chosen index.
        Get<coreButtonEvent>(tabs, "_OnClick").AddListener(e => clicked = e.buttonIndex);
        tabs.gameObject.SetActive(true);
        // At start only the first tab reports buttonEnabled, and the other two are linked to each
        // other.
        Assert.Equal(new[] { true, false, false }, tab.Select(t => t.buttonEnabled));
        Assert.Same(tab[2].ButtonTarget, tab[1].ButtonTarget.navigation.selectOnRight);
        // Choosing tab 2 reports it and locks it with its button disabled; tabs 0 and 1 are then
        // linked instead.
        tabs.OnCallBack(new coreButtonEventData(2));
        Assert.Equal(2, clicked);
        Assert.Equal(new[] { false, false, true }, tab.Select(t => t.islocked && !t.ButtonTarget.enabled));
        Assert.Same(tab[1].ButtonTarget, tab[0].ButtonTarget.navigation.selectOnRight);
        // Locking the set is expected to fade tab 0 to half opacity through a CanvasGroup.
        tabs.OnLock(true);
        Assert.Equal(0.5f, tab[0].GetComponent<CanvasGroup>().alpha);

        // Hand-offs: selecting a mover runs its event and passes the selection on the next frame.
        int calls = 0;
        SelectedMover mover = Add<SelectedMover>("Mover");
        Set(mover, "to", buttons[2].gameObject);
        Get<UnityEngine.Events.UnityEvent>(mover, "call").AddListener(() => calls++);
        PrevSelectable prev = Add<PrevSelectable>("Prev");
        prev.ThrowEvent.AddListener(() => calls += 10);
        // Selecting the mover runs its event at once, and the selection moves to the third button
        // one step later.
        EventSystem.current.SetSelectedGameObject(mover.gameObject);
        Assert.Equal(1, calls);
        Engine.Step();
        Assert.Same(buttons[2].gameObject, EventSystem.current.currentSelectedGameObject);
        // Selecting prev does not raise ThrowEvent at once; the +10 shows up only after a step.
        prev.Select();
        Assert.Equal(1, calls);
        Engine.Step();
        Assert.Equal(11, calls);
    }

    [Fact]
    public void DragDroppedOnAReceiverReachesItAndADragDroppedElsewhereReturns()
    {
        Play.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        // The card, its drag component and the drop layer are all wired before the card is
        // switched on.
        coreButtonExpander card = Expander<coreButtonExpander>("Card", null, false);
        coreButtonDrugExpander drag = card.gameObject.AddComponent<coreButtonDrugExpander>();
        coreDropMasterReciever layer = Inactive<coreDropMasterReciever>("DropLayer");
        Set(drag, "m_DropMaster", layer);
        card.gameObject.SetActive(true);
        card.transform.position = new Vector3(10f, 20f, 0f);
        // The payload a receiver reads back from the dragged card.
        card.DragData = "sword";
        coreDropReciever slot = Add<coreDropReciever>("Slot");
        Set(slot, "_parent", layer);
        slot.buttonIndex = 5;
        coreButtonEventData dropped = null;
        slot.AddEndDrag(e => dropped = e);

        PointerEventData left = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = new Vector2(300f, 400f) };
        Engine.Hold("mouse:0", true);
        drag.OnBeginDrag(left);
        drag.OnDrag(left);
        // Dragging puts the card at the pointer, shows the drop layer, and turns off the card's
        // raycast blocking, so a raycast under the pointer passes through the card.
        Assert.Equal(new Vector3(300f, 400f, 0f), card.transform.position);
        Assert.False(card.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.True(layer.activeSelf);
        Engine.Step();
        // As in a real drop, OnDrop reaches the slot before the drag ends. The event names the
        // card as the dragged object, the slot as the drop target and the slot's index 5. The card
        // returns to 10,20 with raycast blocking back on, and the layer is hidden.
        slot.OnDrop(left);
        drag.OnEndDrag(left);
        Assert.Equal("sword", dropped.selectTarget.GetComponent<coreButtonExpander>().DragData);
        Assert.Same(slot.gameObject, dropped.selectTargetDrop);
        Assert.Equal(5, dropped.buttonIndex);
        Assert.Equal(new Vector3(10f, 20f, 0f), card.transform.position);
        Assert.True(card.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(layer.activeSelf);

        // Dropped on nothing while the button is still held, the card stays at the pointer; once
        // released, it goes back within two steps and the layer is hidden.
        drag.OnBeginDrag(left);
        drag.OnDrag(left);
        drag.OnEndDrag(left);
        Engine.Step();
        Assert.Equal(new Vector3(300f, 400f, 0f), card.transform.position);
        Engine.Hold("mouse:0", false);
        Engine.Run(2);
        Assert.Equal(new Vector3(10f, 20f, 0f), card.transform.position);
        Assert.False(layer.activeSelf);

        // A card that is not interactable does not follow the pointer.
        card.ButtonTarget.interactable = false;
        drag.OnBeginDrag(left);
        drag.OnDrag(left);
        Assert.Equal(new Vector3(10f, 20f, 0f), card.transform.position);
    }

    /// <summary>
    /// Each control draws into a Text on its own object, named after the control type; fix is the
    /// format string, null when none is given.
    /// </summary>
    static T Value<T>(string fix = null) where T : valueControl
    {
        T v = Add<Text>(typeof(T).Name).gameObject.AddComponent<T>();
        v.TextTarget = v.GetComponent<Text>();
        v.fix = fix;
        return v;
    }

    [Fact]
    public void ValueControlsShowTheirValues()
    {
        Play.Reset();
        valueBarControl bar = Value<valueBarControl>("{0}/{1}");
        Set(bar, "m_ImageTarget", Add<Image>("Fill"));
        // 30 of 40 shows as "30/40" and fills the bar to 30 / 40 = 0.75.
        bar.Set(30, 40);
        Assert.Equal("30/40", bar.TextTarget.text);
        Assert.Equal(0.75f, bar.ImageTarget.fillAmount);
        // Counting from 30 down to 21 over half a second, the text shows 25 midway, after 15
        // steps.
        bar.SetAnimeted(21, 0.5f);
        Engine.Run(15);
        Assert.Equal("25/40", bar.TextTarget.text);
        // Asked again for the same value on its way, it counts on to it.
        bar.SetAnimeted(21, 0.5f);
        Engine.Run(20);
        Assert.Equal("21/40", bar.TextTarget.text);
        bar.SetMin();
        Assert.Equal("0/40", bar.TextTarget.text);
        bar.SetMax();
        Assert.Equal("40/40", bar.TextTarget.text);

        valueTextControl text = Value<valueTextControl>("[{0}]");
        Set(text, "m_split", true);
        // With splitting on, each ";" becomes a line break, and nothing follows the trailing one.
        text.Set("a;b;");
        Assert.Equal("[a\nb]", text.TextTarget.text);
        valueSetControl set = Value<valueSetControl>("{0}/{1}");
        // plusOne shows both numbers one higher, so 3 and 5 read as 4/6.
        set.plusOne = true;
        set.Set(3, 5);
        Assert.Equal("4/6", set.TextTarget.text);
        valueSetColorControl signed = Value<valueSetColorControl>("<c>{0}</c>");
        // The <c> tags in the format become a color tag, red for the negative -3.
        signed.Set(-3, 5);
        signed.min1 = -9;
        Assert.Equal("<color=#FF0000FF>-3</color>", signed.TextTarget.text);
        valueStaControl sta = Value<valueStaControl>("{0}{1} {2}{3}");
        Set(sta, "m_upd", true);
        sta.min2 = -9;
        // Expected as a red down arrow, then the first value with a plus sign, then the second
        // value.
        sta.Set2(3, -2);
        Assert.Equal("<color=red>↓</color>+3 -2", sta.TextTarget.text);
        valueSta2Control sta2 = Value<valueSta2Control>();
        // With no format, the value 3 is followed by a cyan up arrow and the rise, 5 - 3 = 2.
        sta2.Set2(3, 5);
        Assert.Equal("3   <color=cyan>↑2</color>", sta2.TextTarget.text);

        valueBlockControl blocks = Value<valueBlockControl>();
        Image[] cells = Enumerable.Range(0, 5).Select(i => Add<Image>("Cell" + i)).ToArray();
        Set(blocks, "_blocks", cells);
        // With a maximum of 4, 2 blocks are white and 2 black, and the fifth, beyond the maximum,
        // is hidden.
        blocks.Set(2, 4);
        Assert.Equal(new[] { true, true, true, true, false }, cells.Select(c => c.gameObject.activeSelf));
        Assert.Equal(new[] { Color.white, Color.white, Color.black, Color.black }, cells.Take(4).Select(c => c.color));
        // Counting up to 4 over half a second, one more block has turned white after 10 steps.
        blocks.SetAnimeted(4, 0.5f);
        Engine.Run(10);
        Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.black }, cells.Take(4).Select(c => c.color));
        valueClassControl rank = Value<valueClassControl>();
        Set(rank, "m_ClassName", new List<string> { "C", "B", "A" });
        Set(rank, "m_ClassNum", new List<int> { 100, 50, 20 });
        Set(rank, "m_ClassColor", new List<Color> { Color.white, Color.blue, Color.red });
        // With thresholds 100, 50 and 20, 30 falls in the second class, so the text is B in blue.
        rank.Set(30);
        Assert.Equal("B", rank.TextTarget.text);
        Assert.Equal(Color.blue, rank.TextTarget.color);
        valueSp2Control hearts = Value<valueSp2Control>();
        Image[] frames = Enumerable.Range(0, 3).Select(i => Add<Image>("Heart" + i)).ToArray();
        Image[] fills = Enumerable.Range(0, 3).Select(i => Add<Image>("Fill" + i)).ToArray();
        Set(hearts, "m_ImageTarget", frames);
        Set(hearts, "m_BarTarget", fills);
        // 1.5 of 2 hearts: the first is full, the second half and the third empty, with its frame
        // hidden as beyond the maximum.
        hearts.Set(1.5, 2);
        Assert.Equal(new[] { 1f, 0.5f, 0f }, fills.Select(f => f.fillAmount));
        Assert.False(frames[2].gameObject.activeSelf);
    }

    [Fact]
    public void PagersCountersSpriteShiftersAndFittedTextFollowTheirInput()
    {
        Play.Reset();
        PageObjectHandler pager = Scene.Make<PageObjectHandler>("Pager");
        List<string> moves = new List<string>();
        pager.m_OnClick.AddListener((n, m) => moves.Add(n + "/" + m));
        // Page 1 of 3 reaches the page text one step later.
        pager.SetPage(1, 3);
        Engine.Step();
        Assert.Equal(1, pager.transform.Find("pageText").GetComponent<valueControl>().value1);
        Assert.Equal(3, pager.transform.Find("pageText").GetComponent<valueControl>().max1);
        // Moves are clamped to the range: 5 ends on 3, -1 from 3 gives 2, and -999 stops at 0,
        // each reported as page/max.
        pager.pageMove(5);
        pager.pageMove(-1);
        pager.pageMove(-999);
        Assert.Equal(new[] { "3/3", "2/3", "0/3" }, moves);
        PageObject2Handler pager2 = Scene.Make<PageObject2Handler>("Pager2");
        pager2.SetPage(2, 4);
        Engine.Step();
        Assert.Equal(2, pager2.transform.Find("Image/Page").GetComponent<valueControl>().value1);

        CountControlExpnder counter = Scene.Make<CountControlExpnder>("Counter");
        List<int> values = new List<int>();
        Get<CountControlExpnder.CountControlEvent>(counter, "_callback").AddListener(values.Add);
        counter.SetLimit(500);
        counter.SetInit(42);
        // value0 is the ones digit, so 42 shows 2 and 4, with zeros drawn gray in the unused
        // places.
        Text[] digits = Enumerable.Range(0, 4).Select(i => counter.transform.Find("value" + i).GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "2", "4", "0", "0" }, digits.Select(d => d.text));
        Assert.Equal(new[] { Color.white, Color.white, Color.gray, Color.gray }, digits.Select(d => d.color));
        // The index's sign picks up or down, and its size picks the digit, 1 for ones. So 3 adds
        // 100 to give 142, and -2 takes 10 to give 132. Then 4 adds 1000, which is over the limit
        // of 500, so 500 is reported.
        counter.OnUpDown(new coreButtonEventData(3));
        counter.OnUpDown(new coreButtonEventData(-2));
        counter.OnUpDown(new coreButtonEventData(4));
        counter.SetInit(0);
        // From 0, down in the ones gives 9.
        counter.OnUpDown(new coreButtonEventData(-1));
        // Each digit wraps on its own: 9 up to 0 and 0 down to 9, the others kept.
        counter.SetInit(90);
        // From 90, up in the tens gives 0.
        counter.OnUpDown(new coreButtonEventData(2));
        counter.SetLimit(9999);
        counter.SetInit(42);
        // With the limit at 9999, down in the hundreds turns the 0 of 42 into 9 and gives 942.
        counter.OnUpDown(new coreButtonEventData(-3));
        Assert.Equal(new[] { 142, 132, 500, 9, 0, 942 }, values);

        coreShiftSpriteExpander shift = Inactive<coreShiftSpriteExpander>("Shift");
        Sprite[] sprites = Enumerable.Range(0, 2).Select(i => Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero)).ToArray();
        Set(shift, "_image0", Add<Image>("Icon"));
        Set(shift, "_sprite0", sprites);
        // The first sprite is shown on start, and setting Select swaps the image to the sprite at
        // that index.
        shift.gameObject.SetActive(true);
        Assert.Same(sprites[0], GameObject.Find("Icon").GetComponent<Image>().sprite);
        shift.Select = 1;
        Assert.Same(sprites[1], GameObject.Find("Icon").GetComponent<Image>().sprite);

        TextFit fit = Add<Text>("Fit").gameObject.AddComponent<TextFit>();
        RectTransform box = Add<RectTransform>("Box");
        box.sizeDelta = new Vector2(10f, 10f);
        Set(fit, "target", box);
        Set(fit, "HorizontalFit", true);
        // With horizontal fit on, the box takes the text's preferred width and keeps its height of
        // 10.
        fit.text = "a long line\nshort";
        Assert.Equal(new Vector2(fit.uiText.preferredWidth, 10f), box.sizeDelta);
    }

    [Fact]
    public void SelectorsMoveTheirChoiceAndReportTheChange()
    {
        Play.Reset();
        List<string> changes = new List<string>();
        // Each selector gets its own event, which logs the object's name and the new value.
        ButtonSelectorEvent Listener() { ButtonSelectorEvent e = new ButtonSelectorEvent(); e.AddListener((n, v) => changes.Add(n + "=" + v)); return e; }

        SideSelector side = Add<SideSelector>("Mode");
        Image[] marks = Enumerable.Range(0, 4).Select(i => Add<Image>("Mark" + i, side)).ToArray();
        Set(side, "_textSelect", new[] { "Off", "On", "Auto" });
        Set(side, "_subSelect", marks);
        Set(side, "_ButtonText", Add<Text>("Label", side));
        Set(side, "_OnChanged", Listener());
        // After a step the fourth mark is hidden, since there are only three choices.
        Engine.Step();
        Assert.False(marks[3].gameObject.activeSelf);
        // Left from the first choice wraps to the last, Auto, and its mark turns white at 0.8
        // alpha.
        side.OnLeft();
        Assert.Equal("Auto", side.transform.Find("Label").GetComponent<Text>().text);
        Assert.Equal(new Color(1f, 1f, 1f, 0.8f), marks[2].color);
        // Right from the last choice wraps back to 0, which reads as false; both moves are
        // reported.
        side.OnRight();
        Assert.True(side.GetSelectBool() == false && changes.SequenceEqual(new[] { "Mode=2", "Mode=0" }));

        SideSelectorButton speed = Add<SideSelectorButton>("Speed");
        Set(speed, "_textSelect", new[] { "Slow", "Fast" });
        Set(speed, "_colorSelect", new[] { Color.red });
        Set(speed, "_ButtonText", Add<Text>("Label", speed));
        Set(speed, "_OnChanged", Listener());
        // Index 1 has no entry in the one-color list, and its label is white.
        speed.OnRight(null);
        Assert.Equal(Color.white, speed.transform.Find("Label").GetComponent<Text>().color);
        // This move is not reported; then, while disabled, the selector ignores OnLeft and keeps
        // Slow.
        speed.OnRightNoEvent(null);
        speed.enabled = false;
        speed.OnLeft();
        Assert.Equal("Slow", speed.transform.Find("Label").GetComponent<Text>().text);

        SliderSelector volume = Add<SliderSelector>("Volume");
        Slider slider = Add<Slider>("Slider", volume);
        Set(volume, "_sliderButton", slider);
        Set(volume, "_OnChanged", Listener());
        slider.onValueChanged.AddListener(volume.OnChanged);
        TextChangeSelector seconds = Add<Text>("Seconds").gameObject.AddComponent<TextChangeSelector>();
        Set(seconds, "_ButtonText", seconds.GetComponent<Text>());
        slider.onValueChanged.AddListener(seconds.OnChanged);
        // One value change reaches both listeners: the selector reports 0.5, and the text shows it
        // with its suffix.
        slider.value = 0.5f;
        Assert.Equal("0.5秒", seconds.GetComponent<Text>().text);

        ToggleSelector options = Add<ToggleSelector>("Opt");
        Toggle[] toggles = Enumerable.Range(0, 2).Select(i => Add<Toggle>("T" + i, options)).ToArray();
        options.select = new bool[2];
        Set(options, "_toggleButton", toggles);
        Set(options, "_OnChanged", Listener());
        // OnChanged_1 reports under the object's name with _1 appended, and 1 for on.
        toggles[1].onValueChanged.AddListener(options.OnChanged_1);
        toggles[1].isOn = true;
        Assert.True(options.GetSelect(1));
        Assert.Equal(new[] { "Mode=2", "Mode=0", "Speed=1", "Volume=0.5", "Opt_1=1" }, changes);

        LockedButton locked = Add<LockedButton>("Locked");
        Set(locked, "_ButtonTarget", locked.gameObject.AddComponent<Button>());
        Set(locked, "_LockedImage", Add<RectTransform>("Lock", locked).gameObject);
        locked.interactable = true;
        Assert.True(locked.transform.Find("Lock").gameObject.activeSelf);
        Assert.False(locked.GetComponent<Button>().enabled);
    }

    /// <summary>A view whose own cues are noted as they run; "anim" holds the queue until it is ended.</summary>
    class CueView : ViewCueBase
    {
        public List<string> ran = new List<string>();
        /// <summary>
        /// Running anim starts a synchronized hold, so later cues wait until EndSynchronized.
        /// </summary>
        public override void OnExecCue(string[] tag) { ran.Add(tag[0]); if (tag[0] == "anim") { StartSynchronized(); } }
        public override void SetInitialize(object obj) { }
        public override void DrawUpdate() { }
        /// <summary>
        /// This view drives its own queue by calling UpdateCall each frame.
        /// </summary>
        void Update() { UpdateCall(); }
    }

    /// <summary>
    /// Built on the other base, with no Update of its own; the test expects its wait cue never to
    /// reach OnExecCue.
    /// </summary>
    class OlderCueView : ViewBaseC
    {
        public List<string> ran = new List<string>();
        public override void OnExecCue(string[] tag) { ran.Add(tag[0]); }
        public override void SetInitialize(object obj) { }
        public override void DrawUpdate() { }
    }

    [Fact]
    public void ViewCuesWaitForTheirAnimationsAndChainFromTheirEnd()
    {
        Play.Reset();
        CueView view = Add<CueView>("View");
        view.AddCue(new[] { "anim", "b" });
        // The completion callback queues c and runs the queue again, so c follows b.
        view.ExecCue(() => { view.AddCue("c"); view.ExecCue(); });
        Engine.Step();
        // After one step only anim has run, and the hold keeps b back.
        Assert.Equal(new[] { "anim" }, view.ran);
        view.EndSynchronized();
        Engine.Run(3);
        Assert.Equal(new[] { "anim", "b", "c" }, view.ran);

        OlderCueView older = Add<OlderCueView>("OlderView");
        older.AddCue("wait 0.1");
        older.ExecCue(() => { older.AddCue("next"); older.ExecCue(); });
        // The 0.1-second wait is taken by the base, and only the cue queued by the callback
        // reaches OnExecCue.
        Engine.Run(20);
        Assert.Equal(new[] { "next" }, older.ran);
    }
}
