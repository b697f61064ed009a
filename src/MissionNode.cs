/*
 * Shows one mission's description and completion sprite. Set looks up the level mission by index,
 * stores the player's progress and writes the initial text. After that, Update re-checks each
 * frame, but only while the level is Started or in Timeout. For score-based missions the label
 * shows the score still needed, falling back to the full target once it is met; time trial
 * missions keep their initial text.
 */
using UnityEngine;

public class MissionNode : MonoBehaviour {

    [SerializeField]
    private string normalSprite;
    [SerializeField]
    private string completedSprite;
    [SerializeField]
    private UILabel _label;

    private UISprite _sprite;
    private bool setted;
    private Mission mission;
    private PlayerMission playerMission = new PlayerMission();

    void Awake()
    {
        _label = GetComponentInChildren<UILabel>();
        _sprite = GetComponentInChildren<UISprite>();
    }

    public void Set(PlayerMission _playerMission, int _ind)
    {
        mission = LevelManager.Instance.missions[_ind];
        playerMission = _playerMission;
        string[] data = Strings.GetMissionDescription(mission.missionType, mission.visualTargetScore);
        _label.text = Custom.GetLocalizeStr(data[0], data[1]);
        CheckCompleted();
        setted = true;
    }

    private void CheckCompleted()
    {
        if (playerMission == null)
        {
            return;
        }

        // A mission of type None shows the normal sprite and keeps the text written by Set.
        if (playerMission.missionType == MissionType.None)
        {
            _sprite.spriteName = normalSprite;
            return;
        }

        if (playerMission.CheckIsCompleted())
        {
            _sprite.spriteName = completedSprite;
        }
        else
        {
            _sprite.spriteName = normalSprite;
        }

        if (playerMission.missionType == MissionType.TimeTrial)
        {
            return;
        }

        bool showRemainingScore = true;
        if (showRemainingScore)
        {
            // With a target of 1000 and a player score of 650 the label describes 350; at 1000 or
            // more it goes back to describing 1000.
            float remainingScore = mission.visualTargetScore - playerMission.playerScore.Value;
            if (remainingScore > 0)
            {
                string[] data = Strings.GetMissionDescription(mission.missionType, remainingScore);
                _label.text = Custom.GetLocalizeStr(data[0], data[1]);
            }
            else
            {
                string[] data = Strings.GetMissionDescription(mission.missionType, mission.visualTargetScore);
                _label.text = Custom.GetLocalizeStr(data[0], data[1]);
            }
        }
    }

	private void Update()
	{
		if (!setted)
        {
            return;
        }

		if(!LevelManager.Instance.levelState.Equals(LevelState.Started) && !LevelManager.Instance.levelState.Equals(LevelState.Timeout))
		{
			return;
		}

		CheckCompleted();
	}
}
