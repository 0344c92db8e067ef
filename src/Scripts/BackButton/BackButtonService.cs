/*
 * Routes back-button presses to the most recently registered handler, which is kept at the top of
 * a stack. Raises events whenever a handler is added or removed. The constructor subscribes to the
 * input, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.BackButton
{
	public class BackButtonService : IBackButtonService, IDisposable
	{
		private readonly IBackButtonInput _backButtonInput;
		private readonly Stack<IBackButtonHandler> _handlers = new Stack<IBackButtonHandler>();

		public event EventHandler<BackButtonHandlerEventArgs> HandlerRegistered;
		public event EventHandler<BackButtonHandlerEventArgs> HandlerUnRegistered;

		public BackButtonService(IBackButtonInput backButtonInput)
		{
			_backButtonInput = backButtonInput;
			_backButtonInput.Pressed += OnPressed;
		}

		private void OnPressed(object sender, EventArgs e)
		{
			if (_handlers.Count == 0)
			{
				return;
			}

			var handler = _handlers.Peek();
			// Only the top handler is called; lower ones get nothing, even if the top one ignores
			// the press.
			handler?.OnBackButtonPressed();
		}

		public void Register(IBackButtonHandler handler)
		{
			// Duplicates are ignored and raise no event.
			if (_handlers.Contains(handler))
			{
				return;
			}
			var old = _handlers.Count == 0 ? null : _handlers.Peek();
			_handlers.Push(handler);
			// The args carry the previous top (null if the stack was empty) and then the new
			// handler.
			OnHandlerRegistered(new BackButtonHandlerEventArgs(old, handler));
		}

		public void UnRegister(IBackButtonHandler handler)
		{
			if (_handlers.Count == 0)
			{
				return;
			}

			// Rebuilds the stack without the handler and keeps the others' order: popping reverses
			// them into copy, and popping copy restores them. For example, with A, B, C and C on
			// top, removing B leaves A, C with C on top. The event is raised even if the handler
			// was not registered.
			var copy = new Stack<IBackButtonHandler>();

			while (_handlers.Count > 0)
			{
				var item = _handlers.Pop();
				if (item != handler)
				{
					copy.Push(item);
				}
			}
			_handlers.Clear();
			while (copy.Count > 0)
			{
				_handlers.Push(copy.Pop());
			}
			var current = _handlers.Count == 0 ? null : _handlers.Peek();
			OnHandlerUnRegistered(new BackButtonHandlerEventArgs(handler, current));
		}

		public void Dispose()
		{
			_backButtonInput.Pressed -= OnPressed;
		}

		protected virtual void OnHandlerRegistered(BackButtonHandlerEventArgs e)
		{

			var handler = HandlerRegistered;
			handler?.Invoke(this, e);

		}

		protected virtual void OnHandlerUnRegistered(BackButtonHandlerEventArgs e)
		{
			var handler = HandlerUnRegistered;
			handler?.Invoke(this, e);
		}
	}
}
