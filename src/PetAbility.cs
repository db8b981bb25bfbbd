using UnityEngine;

/// <summary>
/// A pet standing on the battle field (prefab "Parfeb/Pet/PTnnn", one per pet, made by
/// PxTapGameControl). It is shown while the pet is owned and alive; its damage is dealt by the
/// battle's DpsUpdate from PetForm, not here.
/// </summary>
public class PetAbility : MonoBehaviour
{
	public int m_Number;
	public UISprite m_Body;

	/// <summary>
	/// The pet's number comes from the prefab's name: "PT001" is pet 0.
	/// </summary>
	public void Init()
	{
		int _number;
		if (name.Length >= 5 && int.TryParse(name.Substring(2, 3), out _number))
		{
			m_Number = _number - 1;
		}
	}

	/// <summary>
	/// Puts the pet on the field: 1 when it is bought or the battle starts, 4 when it comes back to
	/// life, with the matching effect.
	/// </summary>
	public void OpenPet(int i_type)
	{
		if (m_Body != null)
		{
			m_Body.spriteName = PetForm.GetName(m_Number);
		}
		gameObject.SetActive(true);
		GFX _effect = ObjectPool.instance.GetObj<GFX>(i_type == 4 ? "Rebirth" : "Summon");
		if (_effect != null)
		{
			_effect.Setup(transform.position);
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Killed by a boss: the pet leaves the field until it is revived (OpenPet(4)).
	/// </summary>
	public void Death()
	{
		GFX _effect = ObjectPool.instance.GetObj<GFX>("BakemonoDeath");
		if (_effect != null)
		{
			_effect.Setup(transform.position);
		}
		gameObject.SetActive(false);
	}

	public void LevelUPEffect()
	{
		GFX _effect = ObjectPool.instance.GetObj<GFX>("LevelUP");
		if (_effect != null)
		{
			_effect.Setup(transform.position);
		}
	}
}
