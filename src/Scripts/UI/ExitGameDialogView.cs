/*
 * Exit confirmation dialog: after the base confirm handling it logs and quits, and
 * Application.Quit has no effect in the Unity Editor.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ExitGameDialogView : MessageBoxBase
    {
        protected override void OnConfirmed(EventArgs args)
        {
            base.OnConfirmed(args);
            Debug.Log("APPLICATION IS EXITING...");
            Application.Quit();
        }
    }
}
