/// <summary>
/// Values run 0 to 3 in declaration order, cat1 being the default.
/// </summary>
public enum cats																	//type cat
{
	cat1,																			//tapanya cat
	cat2,																			//usadayo cat
	cat3,																			//suisei cat
	cat4,																			//gura cat
}
