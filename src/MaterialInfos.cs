using System.Collections.Generic;

/// <summary>
/// The materials the user holds.
/// </summary>
public class MaterialInfos
{
	private Dictionary<int, MyMaterial> _materials = new Dictionary<int, MyMaterial>();

	public void Set(List<TypeIdCount> materials)
	{
		_materials.Clear();
		foreach (TypeIdCount material in materials)
			_materials[material.Id] = new MyMaterial(material.Id, material.Count);
	}

	public void Add(int id, int count)
	{
		if (!_materials.ContainsKey(id))
			_materials[id] = new MyMaterial(id, 0);
		_materials[id].Victim_Count.Value += count;
	}

	/// <summary>
	/// One the user has none of reads as a count of 0.
	/// </summary>
	public MyMaterial GetData(int id)
	{
		MyMaterial material;
		return _materials.TryGetValue(id, out material) ? material : new MyMaterial(id, 0);
	}
}
