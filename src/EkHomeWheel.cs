/*
 * Runs a prize wheel that offers one free spin per cooldown and charges 10 diamonds for each other
 * spin. The "dayaward" register value holds the spin count and the tick time when the next free
 * spin opens. resetShow reads it and calls reset, which picks the target prize and hands the turn
 * angle to SpinWheel. wheelButtonClick starts the spin, and its finish callback pays out through
 * getWard, saves "dayaward" and calls resetShow again for the next round.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘抽奖组件.
/// </summary>
public class EkHomeWheel : MonoBehaviour {

	// 购买按钮
	public GameObject buy;
	// 免费按钮
	public GameObject free;

	// 转盘
	public GameObject wheel;

	public Text buyText;
	public Text buyTimeText;

	public Button wheelButton;

	public Button closeButton;

	public ElroLin.EkTimeClock timeclock;

	// 转盘 - 开始角度
	public float startAngle;//上次结束角度

	// 转盘 - 结束角度
	public float endAngle;//当前结束角度

	// 转盘 - 抽奖次数
	public int number;

    /// <summary>
    /// Centre angles of the eight prize slots; getWard's switch uses these same values.
    /// </summary>
    public static readonly int[] ITEM_ANGLES = new[] { 23, 68, 113, 158, 203, 248, 293, 338 };

    public delegate void FinishDelegate();

    private FinishDelegate mFinishDone;

	// 转盘 - 中奖角度
	public int award;

	// 转盘 - 是否可以免费
	public bool isfree;


	public string seperatetime;

	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

	void Awake()
	{
		wheelButton.onClick.AddListener(() => wheelButtonClick());

		resetShow();

	}

	/// <summary>
	/// 对转盘界面进行重置显示 - 是否可以免费
	/// </summary>
	public void resetShow(bool isFirst = false)
	{
		Debug.Log("resetShow2:" + ElroLin.Register.GetString("dayaward", "0"));
		isfree = false;
		if (ElroLin.Register.GetString("dayaward", "0") == "0")
		{
			number = 0;
			isfree = true;
			reset(0, 70);
		}
		else
		{
			string ss = ElroLin.Register.GetString("dayaward", "0");
			string[] strs = ss.Split('|');
			// Stored form is "count|ticks". The spin is free once the current time passes that
			// tick time.
			number = int.Parse(strs[0]);
			seperatetime = strs[1];
			System.DateTime dateViaDotNet = new System.DateTime(long.Parse(seperatetime));
			System.TimeSpan ts = dateViaDotNet - System.DateTime.Now;
			Debug.Log("resetShow:" + ts.TotalSeconds + "=" + dateViaDotNet.ToString());
			if(ts.TotalSeconds <= 0)
			{
				isfree = true;
			}
			if (mFinishDone != null)
			{
				mFinishDone();
			}
			int startAngle;
			Vector3 angles = wheel.transform.eulerAngles;
			startAngle = Mathf.FloorToInt(angles.z);
			// More spins mean fewer draws in reset: count 3 gives 40 draws, so rare prizes make up
			// a larger share. At 7 the count would reach 0, so it is set to 10 and number to -1,
			// which the next click raises back to 0.
			int count = 70 - number * 10;
			if(count == 0)
			{
				count = 10;
				number = -1;
			}
			if (isFirst)
			{
				startAngle = 0;
			}
			reset(startAngle, count);
		}

		buy.SetActive(false);
		free.SetActive(false);
		wheelButton.interactable = true; ;
		if (isfree)
		{
			// 免费显示
			free.SetActive(true);
		}else
		{
			// 购买显示
			buy.SetActive(true);
			// A paid spin needs at least 10 diamonds, so with fewer the button is disabled.
			if (EkInitManager.Instance.UserActivity.Diamond < 10)
			{
				wheelButton.interactable = false;
			}
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// An astart of 0 falls back to a random slot angle as the origin. Offsets from origin are
	/// sorted into three groups: one rare group holding 68, 158 and 338, a second group holding 203
	/// and 248 twice each, and a common group holding 23, 113 and 293.
	/// </summary>
	private void reset(int astart = 0, int acount = 70)
	{
		int index = UnityEngine.Random.Range(0, ITEM_ANGLES.Length);
		int origin = ITEM_ANGLES[index];
		if (astart != 0)
		{
			origin = astart;
		}

		List<int> jiangpin = new List<int>();
		List<int> jiangpin2 = new List<int>();
		List<int> canchouqu = new List<int>();
		List<int> tempList = new List<int>();
		List<int> jiangpincc = new List<int>();

		// 配置礼物备选角度
		for (int i = 0; i < ITEM_ANGLES.Length; i++)
		{
			int angle = ITEM_ANGLES[i];
			int newangle = angle - origin;
			switch (angle)
			{
				case 68:
				case 158:
				case 338:
					jiangpin.Add(newangle);
					break;
				case 203:
				case 248:
					jiangpin2.Add(newangle);
					jiangpin2.Add(newangle);
					break;
				default:
					canchouqu.Add(newangle);
					break;

			}
		}

		// Each draw picks a group at random. The first two groups can be used up, while the common
		// group refills from tempList, so with 70 draws at most 7 entries are not from the common
		// group.
		for (int i = 0; i < acount; i++)
		{
			int cc = UnityEngine.Random.Range(0, 3);
			if (cc == 0 && jiangpin.Count > 0)
			{
				int value = jiangpin[0];
				jiangpincc.Add(value);
				jiangpin.RemoveAt(0);
			}
			else if (cc == 1 && jiangpin2.Count > 0)
			{
				int value = jiangpin2[0];
				jiangpincc.Add(value);
				jiangpin2.RemoveAt(0);
			}
			else
			{
				if (canchouqu.Count == 0)
				{
					canchouqu.AddRange(tempList);
					tempList.Clear();
				}

				int value = canchouqu[0];
				jiangpincc.Add(value);
				tempList.Add(value);
				canchouqu.RemoveAt(0);
			}
		}

		int index1 = UnityEngine.Random.Range(0, jiangpincc.Count);
		// Adds three full turns, plus one more if the total is under 1000. For example, origin 338
		// with slot 23 gives offset -315, then 765, then 1125.
		int angle1 = jiangpincc[index1] + (360 * 3);

		if (angle1 < 1000)
		{
			angle1 = angle1 + 360;
		}
		// Origin plus offset always equals one of ITEM_ANGLES, so getWard always finds a matching
		// case. With origin 338 and offset -315 the award is 23.
		award = origin + jiangpincc[index1];

		Debug.Log("ok:" + origin + "=" + angle1 + "=" + award);

		startAngle = origin;
		endAngle = angle1;
		wheel.transform.eulerAngles = new Vector3(0, 0, startAngle);
		SpinWheel spin = wheel.GetComponent<SpinWheel>();
		spin.angle = endAngle;
	}

	/// <summary>
	///  按钮按下
	/// </summary>
	public void wheelButtonClick()
	{
		Debug.Log("number:" + number);
		// Closing is blocked until the spin's finish callback runs.
		closeButton.interactable = false;
		 
		if (!isfree)
		{
			// 需要消耗钻石
			EkInitManager.Instance.UserActivity.Diamond -= 10;
		}
		number++;

		// 开始旋转
		SpinWheel spin = wheel.GetComponent<SpinWheel>();
		// The finish callback saves the count before resetShow reads it back. A free spin sets the
		// next free time to six hours from now, while a paid spin keeps the stored time.
		spin.FinishDone = () =>
		{
			// 奖励更新
			getWard(award);

			// 奖励状态更新
			if (isfree)
			{
				System.DateTime dateViaDotNet2 = System.DateTime.Now.AddHours(6);
				string wheelstring = number + "|" + dateViaDotNet2.Ticks.ToString();
				ElroLin.Register.SetString("dayaward", wheelstring);
			}
			else
			{
				string ss = ElroLin.Register.GetString("dayaward", "0");
				string[] strs = ss.Split('|');
				string wheelstring = number+"|"+ strs[1];
				ElroLin.Register.SetString("dayaward", wheelstring);
			}
			wheelButton.interactable = true;
			closeButton.interactable = true;
			resetShow();
		};

		spin.Spin();
		wheelButton.interactable = false;
	}

	/// <summary>
	/// 角度差与礼物的关系
	/// </summary>
	/// <param name="angle"></param>
	public void getWard(int angle)
	{
		Debug.Log("getWard：" + angle);
		int coin = 0;
		int diamond = 0;
		int time = 0;
		switch (angle)
		{
			case 23:
				coin = 30;// 金币
				break;
			case 68:
				time = 9;// 煎蛋
				break;
			case 113:
				diamond = 2;// 钻石
				break;
			case 158:
				coin = 599;// 金币
				break;
			case 203:
				diamond = 8;// 钻石
				break;
			case 248:
				coin = 99;// 金币
				break;
			case 293:
				time = 2;// 蛋糕
				break;
			case 338:
				diamond = 99;// 钻石
				break;
		}

		if (coin != 0)
		{
			Debug.Log("coin=" + coin);
			EkInitManager.Instance.UserActivity.Coin += coin;
			EkInitManager.Instance.UserActivity.Push = 1;
			EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
		}
		if (diamond != 0)
		{
			Debug.Log("diamond=" + diamond);
			EkInitManager.Instance.UserActivity.Diamond += diamond;
			EkInitManager.Instance.UserActivity.Push = 1;
			EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
		}
		if (time != 0)
		{
			Debug.Log("time=" + time);
			// 获取物品信息
			string where = "where productid = 1002";
			if (time == 9)
			{
				where = "where productid = 1005";
			}

			EvroRo.ek_system_product[] products = EkInitManager.Instance.selectData_ek_system_product(where);

			if (products != null)
			{
				EvroRo.ek_system_product systemProduct = products[0];

				string where1 = "where userid = "+ElroLin.Register.GetString("userid", "0")+" And productid =" + systemProduct.Productid;

				EvroRo.ek_user_product[] userProduct = EkInitManager.Instance.selectData_ek_user_product(where1);

				EvroRo.ek_user_product up = null;

				// An existing row has its count raised by one. Otherwise a new row is copied from
				// the system product with a count of 1.
				if (userProduct != null)
				{
					up = userProduct[0];
					up.Count = up.Count + 1;
					up.Push = 1;
					EkInitManager.Instance.updateData_ek_user_product(up);
				}
				else
				{
					up = new EvroRo.ek_user_product();
					up.Userid = int.Parse(ElroLin.Register.GetString("userid", "0"));
					up.Productid = systemProduct.Productid;
					up.Photo = systemProduct.Photo;
					up.Title = systemProduct.Title;
					up.Detail = systemProduct.Detail;
					up.Type = systemProduct.Type;
					up.Diamond = systemProduct.Diamond;
					up.Content1 = systemProduct.Content1;
					up.Content2 = systemProduct.Content2;
					up.Push = 1;

					up.Count = 1;

					EkInitManager.Instance.inseartData_ek_user_product(up);

				}
			}

		}
	}
}
