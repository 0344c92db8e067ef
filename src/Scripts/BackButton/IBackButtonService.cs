using System;

namespace Assets.Scripts.BackButton
{
   /// <summary>
   /// Service that handle the backButtonInput event (triggered when backButton pressed).
   /// </summary>
   public interface IBackButtonService
   {
      /// <summary>
      /// Invokes when a new IBackButtonHandler was registered in a registry.
      /// </summary>
      event EventHandler<BackButtonHandlerEventArgs> HandlerRegistered;

      /// <summary>
      /// Invokes when a IBackButtonHandler was unregistered in a registry
      /// </summary>
      event EventHandler<BackButtonHandlerEventArgs> HandlerUnRegistered;

      /// <summary>
      /// Add a IBackButtonHandler to a registry.
      /// </summary>
      void Register(IBackButtonHandler handler);

      /// <summary>
      /// Removes a IBackButtonHandler from a registry.
      /// </summary>
      void UnRegister(IBackButtonHandler handler);
   }
}
