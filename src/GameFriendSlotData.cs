/*
 * Holds the data for one friend slot: the UserData, the observer for that slot, and a random-user
 * flag that defaults to false.
 */
using UnityEngine;

public class GameFriendSlotData
{
	public IFriendSlotObserver 	observer;
	public bool 				isRandomUser;
	public UserData				userData;
	
	public GameFriendSlotData(UserData userData, IFriendSlotObserver observer, bool isRandomUser = false)
	{
		this.userData		= userData;
		this.observer		= observer;
		this.isRandomUser	= isRandomUser;
	}
}
