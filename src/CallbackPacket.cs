/// <summary>
/// Delegate that takes any number of object arguments and returns nothing.
/// </summary>
public delegate void CallbackPacket(params object[] p);
