using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of effect objects made from Resources prefabs. RegisterObj makes count copies of
/// folder + name, hidden under the pool; GetObj hands them out in turn, round the ring, whether
/// or not the last use has ended. So the pool size is how many can show at once, and a caller can
/// reach a live single effect (pool of 1) again by name to close it.
/// </summary>
public class ObjectPool : MonoBehaviour {

	private static ObjectPool m_Instance;

	public static ObjectPool instance {
		get {
			if (m_Instance == null)
			{
				GameObject _go = new GameObject();
				_go.name = "ObjectPool";
				m_Instance = _go.AddComponent<ObjectPool>();
			}
			return m_Instance;
		}
	}

	private Dictionary<string, Component[]> m_Pools = new Dictionary<string, Component[]>();
	private Dictionary<string, int> m_Next = new Dictionary<string, int>();

	void Awake()
	{
		if (m_Instance == null) m_Instance = this;
	}

	/// <summary>
	/// Registering a name again keeps its pool, unless its objects were destroyed.
	/// Example: ("Hammer", "Effect/", 7) makes 7 copies of Resources "Effect/Hammer".
	/// </summary>
	public void RegisterObj<T>(string i_Name, string i_Folder, int i_Count) where T : Component
	{
		Component[] _pool;
		if (m_Pools.TryGetValue(i_Name, out _pool) && _pool[0] != null)
		{
			return;
		}
		T _prefab = Resources.Load<T>(i_Folder + i_Name);
		if (_prefab == null)
		{
			Debug.Log("ObjectPool: no prefab " + i_Folder + i_Name);
			return;
		}
		_pool = new Component[Mathf.Max(i_Count, 1)];
		for (int i = 0; i < _pool.Length; i++)
		{
			T _obj = Instantiate(_prefab, transform);
			_obj.name = i_Name;
			_obj.gameObject.SetActive(false);
			_pool[i] = _obj;
		}
		m_Pools[i_Name] = _pool;
		m_Next[i_Name] = 0;
	}

	/// <summary>
	/// The next object of the ring, or null for a name never registered.
	/// </summary>
	public T GetObj<T>(string i_Name) where T : Component
	{
		Component[] _pool;
		if (!m_Pools.TryGetValue(i_Name, out _pool))
		{
			return null;
		}
		int _idx = m_Next[i_Name];
		m_Next[i_Name] = (_idx + 1) % _pool.Length;
		return _pool[_idx] as T;
	}
}
