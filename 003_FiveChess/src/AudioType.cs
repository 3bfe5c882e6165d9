/// <summary>
/// Kinds of spoken remark the computer opponent makes; unlike AiToastType it has no None member, so
/// Start is the default value.
/// </summary>
public enum AIFeedbackType
{
    Start,  //开始
    TurnPlayer,//玩家下棋
    TurnAI,  //AI下棋
    ShortTime,  //时间不到两分钟时提示
    LongTime,  //玩家长时间未下棋时提示
    Tired,  //长时间未落子提示
    Three,  //自己三时
    Four,  //自己四时
    ThreePlayer,  //玩家三时
    FourPlayer,  //玩家四时
    Back,  //悔棋
    BackMany,  //多次悔棋提示
    GiveUp,  //认输提示
    Uncertain,  //长时间对奕，优势不明显
    Victory,  // 胜利
    Failure,  //失败
    Dogfall  //和棋
}

/// <summary>
/// Keys for music and sound clips, covering the main menu, the game screen, the undo and give-up
/// prompts, and the three end results.
/// </summary>
public enum AssetsAudioType
{
    AudioMainBg,  
    AudioMainButton,  
    AudioStartBg,  
    AudioStartPlayerPlayChess,  
    AudioStarConfirm,  
    AudioStarAIPlayChess,  
    AudioStarCountdown,  
    AudioBackTip,  
    AudioBackConfirm,  
    AudioGiveupTip,  
    AudioSettlementVictory,  
    AudioSettlementFailure,  
    AudioSettlementDogfall,
    AudioEffect
}
