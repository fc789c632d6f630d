/*
 * Recycles game objects through a stack. Push hides an object and detaches its children. Pop
 * returns the most recently pushed object re-enabled, or clones the template given to the
 * constructor when the stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Utility.Generic
{
public class StackPool
{
	private readonly GameObject _gameObject;

    private Stack<GameObject> _stack;

    public StackPool(GameObject o)
    {
        _stack = new Stack<GameObject>();
        _gameObject = o;
    }

    public StackPool()
    {
        _stack = new Stack<GameObject>();
    }

    public void Push(GameObject o)
    {
        EnableProperties(o, false);
		// Children are unparented before pooling, so a popped object comes back without them.
		o.transform.DetachChildren();
        _stack.Push(o);
    }

    public GameObject Pop()
    {
        if (_stack.Count > 0)
        {
            var o = _stack.Pop();
            EnableProperties(o ,true);
            return o;
        }

        return (GameObject)Object.Instantiate(_gameObject);
    }

    private void EnableProperties(GameObject o, bool b)
    {
        // Only objects with both a Renderer and a Collider2D are toggled and have their
        // Rigidbody2D velocity zeroed. Others are stored and returned unchanged.
        if (o.GetComponent<Renderer>() != null && o.GetComponent<Collider2D>() != null)
        {
            o.GetComponent<Renderer>().enabled = b;
            o.GetComponent<Collider2D>().enabled = b;
            o.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
        }       
    }
}
}
