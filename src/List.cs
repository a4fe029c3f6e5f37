using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Doubly linked list of Node with insertion only at the front.
/// </summary>
public class List
{
	private Node headNode, iter;
	private int size;

	private void Start () 
	{
		headNode = null; // sets head to null
		size = 0; // size is 0 because list is empty (no elements added yet)
	}

	/// <summary>
	/// Pops until the count reaches zero, unlinking every node it still holds.
	/// </summary>
	~List()
	{
		while(size != 0)
		{
			popfront();
		}
	}

	/// <summary>
	/// The new node always becomes the head, and the size goes up by one per push, even for a node
	/// already in the list.
	/// </summary>
	public void pushfront(Node n)
	{
		if(headNode != null)
		{
			n.next = headNode; // the node just being added becomes the head so the head is set to next
			n.prev = null; // No elements before the head so node prev is set to null
			headNode.prev = n; // The head is now the second element added so it's previous is the new node
			headNode = n; // This is the new head so it gets set to headNode
		}
		else
		{
			headNode = n; // if headNode is null than this is the first element added and gets set to head
		}

		size += 1; // size increases because a new element is added
	}

	public Node getFront()
	{
		return headNode;
	}

	/// <summary>
	/// Must not be called on an empty list, because headNode is read without a null check.
	/// </summary>
	public Node popfront()
	{
		if(headNode.next != null) // if headNode is not the last element in the list
		{
			iter = headNode; // iterator is used to return the object that gets removed
			headNode = headNode.next; // after the head is removed it has to be set to the next node in the list
			headNode.prev = null; // The new head element has a previous element attached from old head, so it has to be null
			iter.next = null; // the popped node no longer leads into this list
		}
		else // if headNode is the last element in the list
		{
			iter = headNode; // iterator set head so that to be returned
			headNode = null; // head set to null because no more elements remaining
		}

		size -= 1; // size of list gets smaller because removed head element
		return iter; // the popped object is returned
	}

	/// <summary>
	/// The node must belong to this list. The size drops by one whichever case matches.
	/// </summary>
	public Node remove(Node n)
	{
		if(n.next != null && n.prev != null) // if the node is an element in the middle of the linked list
		{
			n.next.prev = n.prev; // the node after n now follows the node before n
			n.prev.next = n.next; // the node before n now leads to the node after n
			n.prev = null; // detach n from its predecessor
			n.next = null; // detach n from its successor
		}
		else if(n.next == null && n.prev != null) // if the node is the last element in the list
		{
			n.prev.next = null; // because end is removed the second to last node needs to know that next is set to null since no more elements remaining
			n.prev = null; // detach n from its predecessor
			n.next = null; // detach n from its successor
		}
		else if(n.next != null && n.prev == null) // if the node is the head element in the list
		{
			n.next.prev = null; // because the head is removed the node after it needs to know thatit has no predecessors since it is the new head node
			headNode = n.next; // the head node is removed so the next node has to be set as the headNode
			n.next = null; // detach n from its successor
			n.prev = null; // removing the node prev 
		}
		else if(n.next == null && n.prev == null) // headNode is the only element in the list
		{
			headNode = null; // no more nodes so the head node is just set to null because no no more list to manipulate
		}

		size -= 1; // size of list gets smaller because remove element
		return n; // give back n so that it can be garbage collected
	}

	/// <summary>
	/// Walks at most size nodes from the head, so size must match the real chain length. Returns
	/// the first match or null.
	/// </summary>
	public Node Find(int _id)
	{
		iter = headNode; // to access list from front
		
		for(int i = 1; i < size+1; ++i)
		{
			if(iter.id == _id)
				return iter;
			
			iter = iter.next;
		}
		
		return null; // couldn't find object
	}

	public int getSize()
	{
		return size;
	}
}
