using System;

namespace Assets.Scripts.BackButton
{
   /// <summary>
   /// The source of backButton pressed event.
   /// </summary>
   public interface IBackButtonInput
   {
      /// <summary>
      /// BackButton was pressed.
      /// </summary>
      event EventHandler Pressed;
   }
}
