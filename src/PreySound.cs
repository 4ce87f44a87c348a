/// <summary>
/// Indices into SoundManager.preyClips. The others used by the scripts are plain numbers
/// (2, 5, 10, 13, 14, 15, 22, 23, 24, 25); these take free indices.
/// </summary>
public enum PreySound {
	LionSound = 0,
	BearSound = 1,
	BuffaloSound = 3,
	RhinoSound = 4,
	CompsognathusSound = 6,
	WolfSound = 7,
	TyrannosaurusSound = 8,
	ElephantSound = 9
}
