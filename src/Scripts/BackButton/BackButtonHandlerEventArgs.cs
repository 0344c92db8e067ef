/*
 * Carries the back-button handler that was active before a change and the one active after it;
 * both are fixed at construction.
 */
using System;

namespace Assets.Scripts.BackButton
{
	public class BackButtonHandlerEventArgs : EventArgs
	{
		public IBackButtonHandler Previous { get; private set; }
		public IBackButtonHandler Current { get; private set; }

		public BackButtonHandlerEventArgs(IBackButtonHandler previous, IBackButtonHandler current)
		{
			Previous = previous;
			Current = current;
		}
	}
}
