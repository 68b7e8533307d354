/// <summary>
/// Member order sets the int values; reordering changes any stored or serialized boss.
/// </summary>
public enum boss																	//type boss
{
	boss1,																			//boss1
	boss2,																			//boss2
	boss_super1,																	//boss_super1
	boss_super2,																	//boss_super2
	boss_super3,																	//boss_super3
	boss_super4,																	//boss_super4
	boss_super5,																	//boss_super5
	boss_super6,																	//boss_super6
}
/// <summary>
/// Kept in step with boss by name, one bullet kind per boss kind.
/// </summary>
public enum bullet_boss																//type bullet boss
{
	bullet1,																		//bullet1
	bullet2,																		//bullet2
	bullet_super1,																	//bullet_super1
	bullet_super2,																	//bullet_super2
	bullet_super3,																	//bullet_super3
	bullet_super4,																	//bullet_super4
	bullet_super5,																	//bullet_super5
	bullet_super6,																	//bullet_super6
}
