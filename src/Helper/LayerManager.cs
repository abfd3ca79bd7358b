/*
 * Sets a layer on a transform's GameObject and on its descendants down to eight levels below it,
 * using fixed nested loops; objects deeper than that keep their layer.
 */
using UnityEngine;

namespace Helper
{
	public class LayerManager
	{
		public static void SetAllLayerChange(Transform trans, int LayerNum)
		{
			trans.gameObject.layer = LayerNum;
			// Unity's IsChildOf counts a transform as its own child, so each of these checks
			// passes. Each loop then runs over whatever children exist, and a transform with none
			// ends its loop at once.
			if (trans.IsChildOf(trans))
			{
				foreach (Transform t1 in trans)
				{
					t1.gameObject.layer = LayerNum;
					if (t1.IsChildOf(t1))
					{
						foreach (Transform t2 in t1)
						{
							t2.gameObject.layer = LayerNum;
							if (t2.IsChildOf(t2))
							{
								foreach (Transform t3 in t2)
								{
									t3.gameObject.layer = LayerNum;
									if (t3.IsChildOf(t3))
									{
										foreach (Transform t4 in t3)
										{
											t4.gameObject.layer = LayerNum;
											if (t4.IsChildOf(t4))
											{
												foreach (Transform t5 in t4)
												{
													t5.gameObject.layer = LayerNum;
													if (t5.IsChildOf(t5))
													{
														foreach (Transform t6 in t5)
														{
															t6.gameObject.layer = LayerNum;
															if (t6.IsChildOf(t6))
															{
																foreach (Transform t7 in t6)
																{
																	t7.gameObject.layer = LayerNum;
																	if (t7.IsChildOf(t7))
																	{
																		foreach (Transform t8 in t7)
																		{
																			t8.gameObject.layer = LayerNum;
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
