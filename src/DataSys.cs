/*
 * Splits a fixed total into a list of integer amounts, using a random sequence seeded from the
 * player's FigureId, so the same id always yields the same split. GetRedFloat produces one split
 * and GetData appends it to a list. GetRedInt builds the shared list_data once from fixed splits,
 * then returns the amount for a 1-based level unless the Redpaglevel and Glod check returns 1 or 0
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DataSys
{
    /// <summary>
    /// Reseeded at the start of each GetRedFloat, so one result does not depend on earlier calls.
    /// </summary>
    private static System.Random random;
    public static int[] redData;
    public static List<int> list_data;
    //num1总数，num2红包数量,min最小,max最大
    public static int[] GetRedFloat(int allmoney,int alllevel,int min,int max,float per,int min1,int max1,float per1,bool HavMaxRedPag = false,int x=0)
    {
        random = new System.Random(MonoSingleton<Data>.Instance.FigureId + x);
        int remaining = allmoney;
        int[] redData = new int[alllevel];
        int plusNum = 0;
        for (int i = 1; i < alllevel; i++)
        {
            int draw;
            int rest = allmoney;
            // Next(0,10) yields 0 to 9, so per 10 always takes this branch and per 0 never does;
            // every GetData call in GetRedInt passes 10.
            if (random.Next(0, 10) < per) {
                // Redraws while the draw exceeds max, except in the last two loop slots, where the
                // draw is capped instead.
                do
                {
                    // Example: 3000 over 80 slots with min 10 gives average = (3000 - 79*10)/79
                    // = 27, so the draw is 10 to 26. Next(0) returns 0, so a short purse yields
                    // exactly min.
                    int average = (allmoney - ((alllevel - i)) * min )/ (alllevel - i);
                     draw = random.Next(Mathf.Max(0, average - min)) + min;
                     rest = allmoney - draw;
                } while (draw > max && i < alllevel-2);

                // The slot is capped at max, but allmoney still drops by the full draw; the
                // cut-off part is kept in plusNum.
                redData[i - 1] = Mathf.Min(max, draw);
                if (draw > max)
                {
                    plusNum += draw - max;
                }
            }
            else {
                do
                {
                    int average = ((allmoney - ((alllevel - i)) * min1) / (alllevel - i));
                    draw = random.Next(Mathf.Max(0, average - min1)) + min1;
                    rest = allmoney - draw;
                } while (draw > max1 && i < alllevel-2);

                redData[i - 1] = Mathf.Min(max1, draw);
                if (draw > max1)
                {
                    plusNum += draw - max1;
                }
            }
            allmoney = rest;
      
        }
        redData[alllevel - 1] = Mathf.Min(max, allmoney);
        if (allmoney > max)
        {
            plusNum += allmoney - max;
        }

        int sum = 0;
        for (int i = 0; i < redData.Length; i++) sum += redData[i];

       
        // Every 20th slot (index 19, 39, ...) gets an equal share of the gap to the total: for
        // 3000 over 80 slots, each of the four slots gets (3000 - sum)/4. With fewer than 20
        // slots, no index matches, so alllevel/20 is never a zero divisor.
        if (HavMaxRedPag)
        {
            for (int i = 0; i < redData.Length; i++) {
                if (i % 20 == 19) {
                    redData[i] += (remaining - sum) / (alllevel/20);
                }
            }
        }
        else {
            // Otherwise the capped-off excess is given back one unit per slot, round-robin from
            // index 0.
            for (int i = 0; i < plusNum; i++) redData[i % (alllevel)]++;
        }
       
        sum = 0;
        for (int i = 0; i < redData.Length; i++) sum += redData[i];
        // The last slot absorbs any rounding difference, so the amounts returned sum to the
        // original allmoney.
        redData[alllevel - 1] += remaining - sum;
        return redData;
    }


    public static int GetRedInt(int level)
    {
        random = new System.Random(MonoSingleton<Data>.Instance.FigureId);

        // Layout: 888, then 18 amounts summing to 924, then 188, then blocks of 80, 400, 900, 3000
        // and 5000 amounts, which is 9400 entries in all.
        if (list_data == null)
        {
            list_data = new List<int>();

            list_data.Add(888);
       
            DataSys.GetData(924,18, list_data, 10, 100, 10, 0, 0, 0,false);
       
            list_data.Add(188);
            DataSys.GetData(3000, 80, list_data, 10, 50,10, 0, 0, 0,true);
            DataSys.GetData(4000, 400, list_data, 4, 20, 10, 0, 0, 0,true);
            DataSys.GetData(9000, 900, list_data, 3, 20, 10, 0, 0, 0,true);
            DataSys.GetData(28000, 3000, list_data, 2, 20, 10, 0, 0, 0,true);
            DataSys.GetData(44000, 5000, list_data, 1, 20, 10, 0, 0, 0,true);



        }

        float glod = MonoSingleton<Data>.Instance.Glod;
        // Example: at Redpaglevel 1, Glod 95 returns 1, Glod 99.99 or more returns 0, and below 90
        // the list value is used.
        if (MonoSingleton<Data>.Instance.Redpaglevel == 1 && glod >= 90) {
            if (glod < 99.99f)
            {
                return 1;

            }
            else
                return 0;
        
        }
        else if (MonoSingleton<Data>.Instance.Redpaglevel == 2 && glod >= 190)
        {
            if (glod < 199.99f)
            {
                return 1;

            }
            else
                return 0;
        }
        else if (MonoSingleton<Data>.Instance.Redpaglevel == 3 && glod >= 490)
        {
            if (glod < 499.99f)
            {
                return 1;

            }
            else
                return 0;
        }
        else if (MonoSingleton<Data>.Instance.Redpaglevel == 4 && glod >= 950)
        {
            if (glod < 999.99f)
            {
                return 1;

            }
            else
                return 0;
        }

        // level is 1-based: level 1 returns 888 and level 20 returns 188.
        return list_data[level-1];
    }


    public static void GetData(int allmoney, int alllevel, List<int> list, int min, int max, int per, int min1, int max1, int per1,bool HavMaxRedPag = false) {
        int[] redData = GetRedFloat(allmoney, alllevel, min, max, per, min1, max1, per1,HavMaxRedPag);
        for (int i = 0; i < redData.Length; i++)
        {
            list.Add(redData[i]);
        }
    }
    /// <summary>
    /// Appends remaining copies of 1; zero or a negative count appends nothing.
    /// </summary>
    public static void GetFloatOne(int remaining, List<int> list)
    {
        for (int i = 0; i < remaining; i++)
        {
            list.Add(1);
        }
    }


}
