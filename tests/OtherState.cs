/// <summary>A second state type for the StateMachine tests.</summary>
public class OtherState : RecordingState
{
}
