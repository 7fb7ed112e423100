/// <summary>
/// An equipment's values.
/// </summary>
public class ItemInfo
{
	/// <summary>
	/// Every stat below is a separate ObservableValue&lt;int&gt; created with 0, so an equipment
	/// with nothing set holds zero in all six.
	/// </summary>
	public ObservableValue<int> Attack = new ObservableValue<int>(0);
	public ObservableValue<int> Hp = new ObservableValue<int>(0);
	public ObservableValue<int> Speed = new ObservableValue<int>(0);
	public ObservableValue<int> Lucky = new ObservableValue<int>(0);
	public ObservableValue<int> Defend = new ObservableValue<int>(0);
	public ObservableValue<int> sp = new ObservableValue<int>(0);
}
