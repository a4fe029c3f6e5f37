using UnityEngine;

public class Node
{
	public Node next, prev; // two Node objects (one next and one prev)
	/// <summary>
	/// No constructor sets id, so it stays 0 until assigned.
	/// </summary>
	public int id;
	public GameObject node; // GameObject

	public Node(GameObject n)
	{
		next = null; // next is a node object that can hold a gameobject (make null upon creation)
		prev = null; // prev is a node object the can hold a gameobject (make null upon creation)

		node = n; // this node object holds the game object on creation
	}

	public Node()
	{
		next = null;
		prev = null;
		node = null;
	}
}
