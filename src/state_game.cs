/// <summary>
/// Declaration order fixes the int values, play being 0 and the default state.
/// </summary>
public enum State_Game																//state game
{
	play,																			//den play
	pause,																			//den pause
	gameover,																		//den gameover
	nextlevel																		//den nextlevel
}
