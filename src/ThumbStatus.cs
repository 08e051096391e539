//摇杆状态 当前占用摇杆区域的按键
public enum ThumbStatus {
    /// <summary>
    /// Value zero, so an unset ThumbStatus field reads NONE.
    /// </summary>
    NONE,
    STICK,
    HOME,
    AX,
    BY,
}

//摇杆方向
public enum ThumbDirection {
    /// <summary>
    /// Value zero, so an unset ThumbDirection field reads Mid.
    /// </summary>
    Mid,
    L,
    R,
    U,
    D,
}
