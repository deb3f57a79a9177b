using System.Collections.Generic;
using ZenleVia;

/// <summary>A state for the StateMachine tests that writes its starts and ends to a log.</summary>
public class RecordingState : State
{
    public List<string> Log { get; set; } = new List<string>();

    public override void StartState() => Log.Add(name + " start");

    public override void EndState() => Log.Add(name + " end");

    public override void UpdateState()
    {
    }
}
