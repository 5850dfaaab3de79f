using System;

//an unlocked cottage: best score and its three tasks (stars)
[Serializable]
public class CottageData
{
	public int cottageID;
	public int highScore;
	public int count;	//stars got
	/// <summary>
	/// Indexes 0 to 2; CottageTaskSuccess sets a task to 1 and adds one star.
	/// </summary>
	public int[] task = new int[3];	//1 = task done

	public CottageData(int cottageID) {
		this.cottageID = cottageID;
	}

	public bool IsTaskSuccess(int index) {
		return task[index] > 0;
	}
}
