/// <summary>
/// Handler signature taking a sender object and an EventArg payload, returning nothing.
/// </summary>
public delegate void CustomEvent(object sender, EventArg eventArg);
