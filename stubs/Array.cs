// Stand-in for the script runtime's dynamic array: only what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
  public class Array
  {
    private List<object> items = new List<object>();
    public int length => this.items.Count;
    public object this[int index] { get => this.items[index]; set => this.items[index] = value; }
    public void push(object item) => this.items.Add(item);

    public object Shift()
    {
      object first = this.items[0];
      this.items.RemoveAt(0);
      return first;
    }

    public System.Array ToBuiltin(Type type)
    {
      System.Array typed = System.Array.CreateInstance(type, this.items.Count);
      for (int i = 0; i < this.items.Count; i++)
      {
        typed.SetValue(this.items[i], i);
      }
      return typed;
    }
  }
}
