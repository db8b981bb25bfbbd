/// <summary>
/// One deal rule of a stage, as MjConfig.getCheatByStage reads it from Config/mjCheat: the chance
/// it applies, the suit it favours (type 0 character, 1 bamboo, 2 circle, 3 random, -1 none) with
/// its tile count range, and the ranges of wind tiles and pairs.
/// </summary>
public class MjCheat {

	public float percent;
	public int type = -1;
	public int typeMin;
	public int typeMax;
	public int windMin;
	public int windMax;
	public int pairMin;
	public int pairMax;
}
