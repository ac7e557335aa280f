/*
 * Maps each SoundType to one of eight clip fields set in the Inspector, so callers can fetch a UI
 * sound by kind.
 */
using UnityEngine;

/// <summary>
/// サウンドのタグ付け
/// </summary>
public class SoundResources : MonoBehaviour
{
   public AudioClip Click;
   public AudioClip Check;
   public AudioClip Enter;
   public AudioClip Exit;
   public AudioClip Select;
   public AudioClip Return;
   public AudioClip Open;
   public AudioClip Close;

   public AudioClip[] Sounds;

   public enum SoundType : int
   {
      Click,
      Check,
      Enter,
      Exit,
      Select,
      Return,
      Open,
      Close
   };

   public AudioClip GetTypeAudio(SoundType t)
   {
      // A value outside the eight named kinds, such as a cast integer, falls through and returns
      // null; an unassigned field also yields null.
      switch (t)
      {
         case SoundType.Click:
            return Click;
         case SoundType.Check:
            return Check;
         case SoundType.Enter:
            return Enter;
         case SoundType.Exit:
            return Exit;
         case SoundType.Select:
            return Select;
         case SoundType.Return:
            return Return;
         case SoundType.Open:
            return Open;
         case SoundType.Close:
            return Close;
      }
      return null;
   }
}
