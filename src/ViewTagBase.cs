/*
 * Empty abstract subclass of ViewBase that adds no members of its own.
 */
using UnityEngine;


public abstract class ViewTagBase : ViewBase{
  
  
}
