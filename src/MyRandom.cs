/*
 * Keeps a private copy of a given array and hands out shuffled copies of it, as an array or as a
 * List; the stored copy itself is never reordered.
 */
using System;
using System.Collections.Generic;

public class MyRandom<T>
{
    private T[] item;
    public MyRandom(T[] obj)
    {
        item = new T[obj.Length];
        for (int i = 0; i < obj.Length; i++)
        {
            item[i] = obj[i];
        }
    }
    public Type ShowType()
    {
        return typeof(T);
    }
    /// <summary>
    /// 获取原len
    /// </summary>
    /// <returns></returns>
    public T[] GetItems()
    {
        // Returns the stored array itself, so changes a caller makes to it show up in later
        // shuffles.
        return item;
    }
    /// <summary>
    /// 返回等长的随机数组
    /// </summary>
    /// <returns></returns>
    public T[] GetDisruptedItems()
    {
        T[] list = new T[item.Length];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = item[i];
        }

        if (list.Length < 2)
        {
            // With fewer than two items the loop below could never pick two different positions
            // and would spin forever, so it returns early.
            return list;
        }

        // Seeded from the millisecond part of the clock (0 to 999), so two calls in the same
        // millisecond give the same order.
        Random rand = new Random(DateTime.Now.Millisecond);
        for (int i = 0; i < list.Length; i++)
        {
            int j;
            // Each of the Length rounds swaps two distinct random positions.
            int pos = rand.Next(0, list.Length);
            do
            {
                j = rand.Next(0, list.Length);
            }
            while (j == pos);

            T temp;
            temp = list[pos];
            list[pos] = list[j];
            list[j] = temp;
        }

        return list;
    }
    /// <summary>
    /// 返回List
    /// </summary>
    /// <returns></returns>
    public List<T> GetDisruptedItemsList()
    {
        T[] list = GetDisruptedItems();
        List<T> gt = new List<T>();
        gt.AddRange(list);
        return gt;
    }
}
