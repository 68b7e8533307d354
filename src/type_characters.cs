/// <summary>
/// run is 0, so an unset ship starts in run.
/// </summary>
public enum ship_move																//move state spaceship
{
	run,																			//lock lane
	idle,																			//lane free
}
/// <summary>
/// idle is 0, so a new cat starts idle.
/// </summary>
public enum state_cat																//state cat
{
	idle,																			//state lane free
	ready,																			//state hafir vs cat
	die,																			//state cat mati
}
