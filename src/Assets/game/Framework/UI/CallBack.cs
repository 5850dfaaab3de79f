/// <summary>
/// Delegate for a callback that takes one untyped object as its data.
/// </summary>
public delegate void CallBack(object data);
