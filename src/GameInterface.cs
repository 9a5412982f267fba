/*
 * Base class for game callbacks, with one static instance registered by SetInterface and static
 * pending actions for rewards and purchases. Its virtual methods are empty, so subclasses such as
 * GameImp override the ones they need.
 */
using System;

public class GameInterface
{
	public static GameInterface gameInterface = null;
	public void SetInterface(GameInterface instance)
	{
		gameInterface = instance;
	}

	public static Action rewardAction = null;
	public static Action payAction = null;

	public static int fr = -1;

	public virtual void Reward(string rewardItem)
	{

	}

	public virtual void Pay(string pId)
	{

	}
	public virtual void Payed(string pId)
	{

	}
	public virtual void Owed(string owedItem)
	{

	}

}
