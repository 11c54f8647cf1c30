/*
 * The pages of the main menu.
 */
public enum MainMenuPages
{
	General,
	Options,
	Statistic
}
