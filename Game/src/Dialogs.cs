/*
 * Builds the game's dialogs, ready for DialogsPool.ShowDialog: message dialogs whose strings are
 * "Dialog.<Name>.Title"/"Dialog.<Name>.Text" and "Dialog.Button.<Label>", and the VIP subscription
 * dialog.
 */
using Alpha;
using UnityEngine;

public static class Dialogs
{
	/// <summary>
	/// Faction string keys ("Faction.<Name>"), by faction id.
	/// </summary>
	private static readonly string[] FactionNames = { "Army", "Liberals", "People", "Police", "Riches", "Church" };

	/// <summary>
	/// The text alone with an OK button.
	/// </summary>
	public static BaseAnimationDialog MessageBox(string text)
	{
		return MessageDialog.Create(null, text, LangLibrary.GetText("Dialog.Button.OK"));
	}

	/// <summary>
	/// Share (Positive) hands the message to the device's share sheet; Close answers Negative.
	/// </summary>
	public static BaseAnimationDialog ShareAchievementDialog(Achievement achievement)
	{
		string text = string.Format(LangLibrary.GetText("Dialog.ShareAchievement.Text"), achievement.Name);
		return MessageDialog.Create(LangLibrary.GetText("Dialog.ShareAchievement.Title"), text, LangLibrary.GetText("Dialog.Button.Share"), LangLibrary.GetText("Dialog.Button.Close"), delegate(DialogResult res)
		{
			if (res == DialogResult.Positive)
			{
				Debug.Log("Share: " + text);
			}
		});
	}

	public static BaseAnimationDialog VipReward(int coins, int consul, DialogHandler onClose)
	{
		return Message("VipReward", onClose, coins, consul);
	}

	public static BaseAnimationDialog SecondDayReward(DialogHandler onClose)
	{
		return Message("SecondDayReward", onClose, GameConst.SECOND_DAY_CONSUL);
	}

	public static BaseAnimationDialog WarVictoryDialog(DialogHandler onClose)
	{
		return Message("WarVictory", onClose);
	}

	public static BaseAnimationDialog StartWarDialog(DialogHandler onClose)
	{
		return Message("StartWar", onClose);
	}

	/// <summary>
	/// The faction's popular passion: accept answers Positive, decline Negative. who is the
	/// faction member who brings it (-1 for none); the plain dialog does not show it.
	/// </summary>
	public static BaseAnimationDialog PopularPassionDialog(Faction faction, DialogHandler onClose, int who)
	{
		string name = LangLibrary.GetText("Faction." + FactionNames[faction.Id]);
		return MessageDialog.Create(LangLibrary.GetText("Dialog.PopularPassion.Title"), string.Format(LangLibrary.GetText("Dialog.PopularPassion.Text"), name),
			LangLibrary.GetText("Dialog.Button.Accept"), LangLibrary.GetText("Dialog.Button.Decline"), onClose);
	}

	public static BaseAnimationDialog PlagueDialog(DialogHandler onClose)
	{
		return Message("Plague", onClose);
	}

	public static BaseAnimationDialog CataclysmDialog(DialogHandler onClose)
	{
		return Message("Cataclysm", onClose);
	}

	/// <summary>
	/// The question under its faction's name; its answers' texts are the buttons (Positive, Negative).
	/// With advice, each answer's reputation change per faction follows the question.
	/// </summary>
	public static MessageDialog QuestionDialog(Question question, bool advice, DialogHandler onClose)
	{
		string text = question.Text;
		if (advice)
		{
			text += "\n\n" + Advice(question.Positive) + "\n" + Advice(question.Negative);
		}
		return MessageDialog.Create(LangLibrary.GetText("Faction." + FactionNames[question.FactionId]), text, question.Positive.Text, question.Negative.Text, onClose);
	}

	private static string Advice(Answer answer)
	{
		string[] changes = new string[answer.Reputation.Length];
		for (int i = 0; i < changes.Length; i++)
		{
			changes[i] = LangLibrary.GetText("Faction." + FactionNames[i]) + " " + (answer.Reputation[i] > 0 ? "+" : "") + answer.Reputation[i];
		}
		return answer.Text + ": " + string.Join(", ", changes);
	}

	public static BaseAnimationDialog VipSubscription(DialogHandler callback, bool compact = false, bool fullscreen = false, bool startup = false)
	{
		return SubscriptionDialog.Show(callback, compact, fullscreen, startup);
	}

	/// <summary>
	/// "Dialog.<name>.Title" over "Dialog.<name>.Text" (formatted with args) and an OK button.
	/// </summary>
	private static BaseAnimationDialog Message(string name, DialogHandler onClose, params object[] args)
	{
		string text = string.Format(LangLibrary.GetText("Dialog." + name + ".Text"), args);
		return MessageDialog.Create(LangLibrary.GetText("Dialog." + name + ".Title"), text, LangLibrary.GetText("Dialog.Button.OK"), null, onClose);
	}
}
