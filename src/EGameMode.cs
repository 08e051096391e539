//游戏模式
public enum EGameMode {
    eGM_CatchMode,      //捕鱼模式
}
