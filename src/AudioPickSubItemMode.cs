/// <summary>
/// Ways of choosing sub items to play, Disabled being the first.
/// </summary>
public enum AudioPickSubItemMode {
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
	StartLoopSequenceWithFirst
}
