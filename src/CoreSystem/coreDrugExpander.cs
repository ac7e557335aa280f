using UnityEngine.EventSystems;

namespace CoreSystem
{
  /// <summary>
  /// The draggable side of drag and drop, as coreDropMasterReciever finds it on the dragged object.
  /// </summary>
  public abstract class coreDrugExpander : UIBehaviour
  {
    /// <summary>
    /// Puts the dragged object back where the drag began and lets it take pointer hits again.
    /// </summary>
    public abstract void ResetPosision();
  }
}
