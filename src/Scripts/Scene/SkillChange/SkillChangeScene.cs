/*
 * Holds the shared state of the skill change screen for every panel. That state is the current
 * mode plus the chosen base character, material character, base skill, material skill and result
 * skill. Panels write these values through the setter methods and read them when they open, so a
 * value must be set before the next panel is shown. Start puts the screen in SelectBase mode.
 */
using UnityEngine;

/// <summary>
/// スキル交換画面
/// </summary>
public class SkillChangeScene : MonoBehaviour
{
	/// <summary>
	/// The panels branch only on SelectBase, SelectAdd, SelectDelete and SelectMix.
	/// </summary>
	public enum Status
	{
		SelectBase = 0,
		SelectAdd = 1,
		SelectDelete= 2,
		SelectMix = 3,
		SelectMax = 4,
	};

    public long baseCharacterId {get;private set;}  //ベースキャラクター
	public long materialCharacterId {get;private set;}  //素材キャラクター
	public int baseSkillId {get;private set;}
	public int materialSkillId {get;private set;}
	public int resultSkillId {get;private set;}
	/// <summary>
	/// A public field that panels assign directly. Panels rebuild from it, so change it before
	/// opening the next panel.
	/// </summary>
	public Status status;

	/// <summary>
	/// Indexed by skill rank minus one by the delete confirm panel.
	/// </summary>
	[SerializeField] public Sprite[] rarityIcons;


	void Start()
	{
		GameManager.instance.InitMenuScene();
		status = Status.SelectBase;
	}

	public void SelectBaseCharacterid(long id)
	{
		baseCharacterId = id;
	}

	public void SelectMaterialCharacterId(long id)
	{
		materialCharacterId = id;
	}

	public void SelectBaseSkillId(int id)
	{
		baseSkillId = id;
	}

	public void SelectMaterialSkillId(int id)
	{
		materialSkillId = id;
	}

	public void SelecResultSkillId(int id)
	{
		resultSkillId = id;
	}

    // サブシーン遷移
    public void ChangeSubScene(string nextScene)
    {
        GameManager.instance.ChangeSubScene(nextScene);
    }
}
