/// <summary>
/// Message codes for the dispatcher; Msg_Goal, which is zero, is the only one declared.
/// </summary>
public enum MessageType {
    Msg_Goal
}
