namespace Assets.Scripts.BackButton
{
   /// <summary>
   /// Handles BackButton event (when backButton was pressed).
   /// </summary>
   public interface IBackButtonHandler
   {
      /// <summary>
      /// Called when backButton was pressed. Handler can make some action depend on current scene context.
      /// </summary>
      void OnBackButtonPressed();
      /// <summary>
      /// Each handler gives a string id; the interface does not enforce its uniqueness.
      /// </summary>
      string BackButtonHandlerId { get; }
   }
}
