/*
 * Holds a dialog's data: title, message, OK and cancel callbacks, and button set.
 */
using System;
using UnityEngine;

public class CDialog : MonoBehaviour {
    public enum ButtonType {
        OK
    }

    public string Title;
    public string Message;
    public Action OnOK;
    public Action OnCancel;
    public ButtonType Buttons;
}
