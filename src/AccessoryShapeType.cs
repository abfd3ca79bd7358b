/// <summary>
/// Values start at 1; an unset field, 0, matches no member.
/// </summary>
public enum AccessoryShapeType
{
	blank_51001 = 1,  //特徴） 通常の形
	blank_52001 = 2,  //特徴） 王冠型 
	blank_53001 = 3,  //特徴） 歪つな五角形
	blank_54001 = 4,  //特徴） きのこっぽい 
	blank_55001 = 5,  //特徴） ホネホネ
}
