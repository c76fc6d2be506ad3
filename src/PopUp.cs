/// <summary>
/// Names the popups PopUpController can record; Collection is the only value.
/// </summary>
public enum PopUp
{
	Collection
}
