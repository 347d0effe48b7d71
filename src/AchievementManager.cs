using System.Collections;
using UnityEngine;

/// <summary>
/// Bridge to the achievements of the web page hosting the game. Stats go out to the page through
/// Application.ExternalCall; the page answers an award by sending AchievementAwarded to this
/// GameObject, and the award is shown at the top of the screen for a few seconds.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	#region Public Fields
	public static AchievementManager mInstance;
	#endregion

	#region Private Fields
	// Page function receiving the stats, next to AchievementUnityComm.sendUnityAchievementAwarded.
	private const string STAT_FUNCTION = "AchievementUnityComm.sendUnityStat";

	private const float SHOW_TIME = 4f;
	private const float FADE_TIME = 0.3f;
	private const float PADDING = 10f;
	private const float MARGIN_TOP = 20f;

	// Awards on screen, so a new one is placed below those still showing.
	private int _awardsShown;
	#endregion

	#region Private Methods
	private void Awake()
	{
		mInstance = this;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Calls the page's sendUnityStat(stat, value), with the stat as its StatsData number.
	/// </summary>
	public static void SendStat(StatsData p_stat, int p_value)
	{
		Application.ExternalCall(STAT_FUNCTION, (int)p_stat, p_value);
	}

	/// <summary>
	/// p_award is "imageUrl,text" with the text URL-escaped; only the first comma splits, so the text
	/// may hold commas. The image is loaded, then the award fades in, stays SHOW_TIME seconds, fades
	/// out and is removed from the stage.
	/// </summary>
	public IEnumerator AchievementAwarded(string p_award)
	{
		int comma = p_award.IndexOf(',');
		string url = (comma < 0 ? p_award : p_award.Substring(0, comma)).Trim();
		string text = comma < 0 ? string.Empty : WWW.UnEscapeURL(p_award.Substring(comma + 1)).Trim();

		WWW www = new WWW(url);
		yield return www;
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D image = www.texture;

		GUIContainer award = new GUIContainer();
		GUISprite background = new GUISprite(GUIManager.GetTexture("blackdot"));
		background.alpha = 0.6f;

		GUISprite icon = new GUISprite(image);
		icon.position = new Vector2(PADDING, PADDING);

		GUITextField label = new GUITextField();
		label.autoSize = TextFieldAutoSize.ALL;
		label.singleLine = true;
		label.font = GUIManager.GetFont("21ST_13");
		label.color = Color.white;
		label.text = text;
		label.position = new Vector2(icon.x + icon.width + PADDING, PADDING + (icon.height - label.height) * 0.5f);

		background.size = new Vector2(label.x + label.width + PADDING, Mathf.Max(icon.height, label.height) + 2 * PADDING);

		award.AddChild(background);
		award.AddChild(icon);
		award.AddChild(label);

		// Centred at the top, below the awards still showing.
		award.position = new Vector2((GUIStage.stage.width - background.width) * 0.5f, MARGIN_TOP + _awardsShown * (background.height + PADDING));
		award.alpha = 0;
		GUIStage.stage.AddChild(award);
		_awardsShown++;

		TweenManager.Add<float>(award, "alpha", 1, FADE_TIME, 0, CubicEase.Out);
		yield return new WaitForSeconds(FADE_TIME + SHOW_TIME);
		TweenManager.Add<float>(award, "alpha", 0, FADE_TIME, 0, CubicEase.In);
		yield return new WaitForSeconds(FADE_TIME);

		GUIStage.stage.RemoveChild(award);
		_awardsShown--;
		if (image != null) Destroy(image);
	}
	#endregion
}
