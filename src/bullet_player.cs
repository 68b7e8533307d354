/// <summary>
/// bullet_ship is the last member, after the three player bullets.
/// </summary>
public enum bullet_player															//bullet type
{
	bullet1,																		//bullet player1
	bullet2,																		//bullet player2
	bullet3,																		//bullet player3
	bullet_ship,																	//bullet spaceship
}
