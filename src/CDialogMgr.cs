/*
 * Each ShowCommon call makes a new Dialog GameObject, fills it from the arguments, and keeps it in
 * Dialog in place of any earlier one.
 */
using System;
using UnityEngine;

public class CDialogMgr {
    public CDialog Dialog;

    public void ShowCommon(string title, string message, Action ok, Action cancel, CDialog.ButtonType buttons) {
        Dialog = new GameObject("Dialog").AddComponent<CDialog>();
        Dialog.Title = title;
        Dialog.Message = message;
        Dialog.OnOK = ok;
        Dialog.OnCancel = cancel;
        Dialog.Buttons = buttons;
    }
}
