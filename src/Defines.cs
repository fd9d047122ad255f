/// <summary>
/// Enums shared across the program. DisplayMode and Camera_Status number from 0, while the two
/// pattern enums start at 1, each later member counting up by one.
/// </summary>
public enum DisplayMode : int
{
    ComposeMode = 0,
    FocusMode,
    TopdownMode,
    GridMode,
    CustomMode,
    SpeakerMode,
    TwoGroupMode,
    PIPMode,
    PanoramaMode,
    SingleSpeakerMode,
    MultiPIPMode,
}

public enum Camera_Status : int
{
    Unknown_Error = 0,
    Disconnected,
    Occupied,
    Ready
}

public enum FocusMode_Pattern : int
{
    Focus_Manual = 1,
    Focus_AudioFit,
    Focus_BodyFit
}

public enum GridMode_Pattern : int
{
    One_Grid = 1,
    Two_Grid,
    Three_Grid,
    Four_Grid
}
