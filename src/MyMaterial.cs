/// <summary>
/// A material the user holds and how many.
/// </summary>
public class MyMaterial
{
	public ObservableValue<int> Victim_Id = new ObservableValue<int>(0);
	public ObservableValue<int> Victim_Count = new ObservableValue<int>(0);

	public MyMaterial(int id, int count)
	{
		Victim_Id.Value = id;
		Victim_Count.Value = count;
	}
}
