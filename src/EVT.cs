/// <summary>
/// Keys of the game's own global events.
/// </summary>
public enum EVT
{
    refreshCoin,
    OpenNetLoading,
    CloseNetLoading,
}

public delegate void CallBackNetDel<T>(T t);
