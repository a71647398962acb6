/*
 * Keeps one stock code's ticks, groups them by trading date, and turns each day-over-day change in
 * average price and volume into a letter that drives buy and sell signals. The caller adds every
 * tick with Add and uses CompareDate to spot a date change. It then calls NewDate on the first
 * tick of a new date, or non_NewDate otherwise. NewDate grades the two previous complete days with
 * Calculate_Avg and Stringize, appends the letter to the history, and returns a trade code. When
 * that code is 5 the caller runs startLCS, which matches recent letters against fixed patterns
 * with GetLCS; codes are 1 buy 100 shares, 3 buy what cash allows, 2 sell 100, 4 sell all held, 0
 * no action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;

namespace Alg_CLIENT_Sample
{
    /// <summary>
    /// Derives from Manage_Connection so the nested TICKdata struct can be named without
    /// qualification; no connection members are used in this class.
    /// </summary>
    class Company : Manage_Connection
    {
        /// <summary>
        /// Every tick of this code in arrival order; CompareDate and Lastprice read its last
        /// entries.
        /// </summary>
        private List<TICKdata> tick_all = new List<TICKdata>();
        /// <summary>
        /// One inner list per trading date, in date order; the last list is the day currently
        /// filling.
        /// </summary>
        private List<List<TICKdata>> tickList = new List<List<TICKdata>>();
        /// <summary>
        /// One letter per graded pair of days, oldest first, appended by Stringize.
        /// </summary>
        private List<char> storeStr = new List<char>();

        /// <summary>
        /// Fifteen patterns checked in startLCS; a common subsequence longer than five letters with
        /// the recent history gives a sell signal when shares are held.
        /// </summary>
        private String[] fall_str = new String[] { "KKKGKF", "GKGKKGG", "GOGGKGO", "OOKKKK", "OGGKKGK", "FKOFOOK", "OGBGOBK", "KKKFKBK", "KKKGGKK", "CGBKOBF", "GKKFGBG", "GGGOGGG", "KKKGGGG", "KKFFGKK", "OBFKFKK" };
        /// <summary>
        /// Fifteen patterns checked in startLCS; a common subsequence longer than five letters
        /// gives a buy signal when cash covers one share.
        /// </summary>
        private String[] rise_str = new String[] { "GKKFGG", "GKKGKKK", "GGOGGKG", "FFFBKGK", "GKKGBFB", "FGOFKOF", "GKGKGKC", "KFKKB", "GGKKK", "GFCBOKK", "KGGGKGG", "BGKKKCG", "KGKOGKG", "KBBBFG", "FKKKOKB" };
        /// <summary>
        /// Snapshot of storeStr as a string, refreshed only when NewDate returns 5, which is the
        /// only result that leads the caller to startLCS.
        /// </summary>
        private String storeStr_str;

        public void Add(TICKdata tick)
        {
            tick_all.Add(tick);
        }

        /// <summary>
        /// Looks at the last two stored ticks, not at its argument, so Add must run first and at
        /// least two ticks must be held; returns 1 when their dates differ.
        /// </summary>
        public int CompareDate(TICKdata tick)
        {
                if (tick_all[tick_all.Count - 2].DATE != tick_all[tick_all.Count-1].DATE)
                    return 1;
                else
                    return 0;
        }

        /// <summary>
        /// Opens a new day with this tick, grades the two days before it, and maps the newest
        /// letter straight to a trade when it shows a strong price move; otherwise returns 5 so the
        /// caller falls back to pattern matching.
        /// </summary>
        public int NewDate(TICKdata tick, int seedMoney, int leftshare)
        {
            float[] calAvg = new float[2];
            float[] calAvg_before = new float[2];
            int countDate = tickList.Count;
            tickList.Add(new List<TICKdata>());
            tickList[countDate].Add(tick);

            // countDate is the day count before this call, so grading starts from the third date:
            // with countDate 2, day 1 is compared against day 0. Before that 0 is returned and no
            // letter is added.
            if (countDate > 1)
            {
                Array.Copy(Calculate_Avg(tickList.ElementAt(countDate - 1)), calAvg, 2);
                Array.Copy(Calculate_Avg(tickList.ElementAt(countDate - 2)), calAvg_before, 2);
                Stringize(calAvg, calAvg_before);
            }
            else
                return 0;

            // The letter just added by Stringize; A to D mean the average price fell 3% or more, M
            // to P mean it rose 3% or more.
            char OX = storeStr[storeStr.Count - 1];

            if (OX == 'A' || OX == 'B' || OX == 'C' || OX == 'D')
            {
                // 100.33 times the price is 100 shares plus the 0.33% fee, so 1 means a full lot
                // is affordable; otherwise cash for at least one share gives 3.
                if (seedMoney >= (tick.PRICE) * 100.33)
                {
                    return 1;
                }
                else if (seedMoney >= (tick.PRICE) && seedMoney > 0)
                {
                    return 3;
                }
            }
            else if (OX == 'M' || OX == 'N' || OX == 'O' || OX == 'P')
            {
                // Selling depends only on holdings: a full lot of 100 gives 2, a smaller positive
                // holding gives 4.
                if (leftshare >= 100)
                {
                    return 2;
                }
                else if (0 < leftshare && leftshare < 100)
                {
                    return 4;
                }
            }

            // Reached for letters outside the two strong groups, and also when those groups fire
            // but cash or shares fall short.
            StringBuilder builder = new StringBuilder();
            foreach (char value in storeStr)
            {
                builder.Append(value);
            }
            storeStr_str = builder.ToString();
            return 5;

        }

        /// <summary>
        /// Appends a tick to the day currently filling; NewDate must have created at least one day.
        /// </summary>
        public void non_NewDate(TICKdata tick)
        {
            int countDate = tickList.Count;
            tickList[countDate - 1].Add(tick);

        }

        /// <summary>
        /// Returns the day's mean price in slot 0 and mean volume in slot 1, summing as int and
        /// dividing as float; prices 100 and 103 give 101.5.
        /// </summary>
        public float[] Calculate_Avg(List<TICKdata> tickList_day)
        {
            int sum_price = 0;
            int sum_vol = 0;
            float[] avg = new float[2];

            for (int i = 0; i < tickList_day.Count; i++)
            {
                sum_price += tickList_day[i].PRICE;
                sum_vol += tickList_day[i].VOLUME;
            }
 
                avg[0] = (float)sum_price / tickList_day.Count;
                avg[1] = (float)sum_vol / tickList_day.Count;

            return avg;
        }

        /// <summary>
        /// Grades calAvg against calAvg_before as percent changes. The price band picks the group:
        /// A–D at -3% or less, E–H above -3% and below 0, I–L from 0 to below 3%, M–P at 3% or
        /// more. The volume band picks the letter: -45% or less, up to 0, below 45%, 45% or more.
        /// Price 100 to 97 is -3% and volume 1000 to 1500 is +50%, giving D.
        /// </summary>
        public void Stringize(float[] calAvg, float[] calAvg_before)
        {
            float caseCheck_price = ((calAvg[0] - calAvg_before[0]) / calAvg_before[0]) * 100;
            float caseCheck_vol = ((calAvg[1] - calAvg_before[1]) / calAvg_before[1]) * 100;

            if (caseCheck_price <= -3)
            {
                if (caseCheck_vol <= -45)
                {
                    storeStr.Add('A');
                    return;
                }
                else if (caseCheck_vol > -45 && caseCheck_vol <= 0)
                {
                    storeStr.Add('B');
                    return;
                }
                else if (caseCheck_vol > 0 && caseCheck_vol < 45)
                {
                    storeStr.Add('C');
                    return;
                }
                else if(caseCheck_vol >=45)
                {
                    storeStr.Add('D');
                    return;
                }
            }
            else if (caseCheck_price > -3 && caseCheck_price < 0)
            {
                if (caseCheck_vol <= -45)
                {
                    storeStr.Add('E');
                    return;
                }
                else if (caseCheck_vol > -45 && caseCheck_vol <= 0)
                {
                    storeStr.Add('F');
                    return;
                }
                else if (caseCheck_vol > 0 && caseCheck_vol < 45)
                {
                    storeStr.Add('G');
                    return;
                }
                else if (caseCheck_vol >= 45)
                {
                    storeStr.Add('H');
                    return;
                }

            }
            else if (caseCheck_price < 3 && caseCheck_price >= 0)
            {
                if (caseCheck_vol <= -45)
                {
                    storeStr.Add('I');
                    return;
                }
                else if (caseCheck_vol > -45 && caseCheck_vol <= 0)
                {
                    storeStr.Add('J');
                    return;
                }
                else if (caseCheck_vol > 0 && caseCheck_vol < 45)
                {
                    storeStr.Add('K');
                    return;
                }
                else if (caseCheck_vol >= 45)
                {
                    storeStr.Add('L');
                    return;
                }
            }
            else if (caseCheck_price >= 3)
            {
                if (caseCheck_vol <= -45)
                {
                    storeStr.Add('M');
                    return;
                }
                else if (caseCheck_vol > -45 && caseCheck_vol <= 0)
                {
                    storeStr.Add('N');
                    return;
                }
                else if (caseCheck_vol > 0 && caseCheck_vol < 45)
                {
                    storeStr.Add('O');
                    return;
                }
                else if (caseCheck_vol >= 45)
                {
                    storeStr.Add('P');
                    return;
                }
            }
        }

        /// <summary>
        /// Needs storeStr_str, which NewDate sets before returning 5. For each index the rise
        /// pattern is tried before the fall pattern, so the first hit in that order decides. Buy
        /// codes need cash for one share and sell codes need held shares; 0 means no pattern fired.
        /// </summary>
        public int startLCS(TICKdata tick, int seedMoney, int leftshare)
        {
            int index = storeStr_str.Length - 1;
            if(index >= 7)
            {
                // Takes the last 7 letters, the newest included.
                String str_7 = storeStr_str.Substring(index - 6, 7);
                for (int i = 0; i < 15; i++)
                {
                    if (GetLCS(str_7, rise_str[i]) > 5 && seedMoney >= tick.PRICE)
                    {
                        if (seedMoney >= (tick.PRICE * 100.33))
                        {
                            return 1;
                        }
                        return 3;
                    }

                    if (GetLCS(str_7, fall_str[i]) > 5 && leftshare > 0)
                    {
                        if (leftshare >= 100)
                            return 2;
                        return 4;
                    }
                }         
            }
            else
            {
                // With eight or more letters only a seven-letter window is used; shorter histories
                // are compared whole.
                for (int i = 0; i < 15; i++)
                {
                    if (GetLCS(storeStr_str, rise_str[i]) > 5 && seedMoney >= tick.PRICE)
                    {
                        if (seedMoney >= (tick.PRICE * 100.33))
                        {
                            return 1;
                        }
                        return 3;
                    }

                    if (GetLCS(storeStr_str, fall_str[i]) > 5 && leftshare > 0)
                    {
                        if (leftshare >= 100)
                            return 2;
                        return 4;
                    }
                }
            }
           
            return 0;
        }

        /// <summary>
        /// Length of the longest common subsequence, letters kept in order but not necessarily
        /// adjacent; "KGKG" and "GKG" give 3.
        /// </summary>
        public static int GetLCS(string str1, string str2)
        {
            int[,] matrix;
            return GetLCSInternal(str1, str2, out matrix);
        }

        /// <summary>
        /// lengths[i, j] holds the answer for the first i letters of str1 and the first j of str2,
        /// so the bottom-right cell is the result. Null or empty input returns 0 and leaves matrix
        /// null.
        /// </summary>
        private static int GetLCSInternal(string str1, string str2, out int[,] matrix)
        {
            matrix = null;

            if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
                return 0;

            int[,] lengths = new int[str1.Length + 1, str2.Length + 1];

            for (int j = 0; j < lengths.GetLength(0); j++)
            {
                lengths[j, 0] = 0;
            }

            for (int j = 0; j < lengths.GetLength(1); j++)
            {
                lengths[0, j] = 0;
            }

            for (int i = 1; i < lengths.GetLength(0); i++)
            {
                for (int j = 1; j < lengths.GetLength(1); j++)
                {
                    // A matching letter extends the diagonal answer by one; otherwise the larger
                    // of dropping a letter from either string is kept, ties taking the cell above.
                    if (str1[i - 1] == str2[j - 1])
                    {
                        lengths[i, j] = lengths[i - 1, j - 1] + 1;
                    }
                    else
                    {
                        if (lengths[i, j - 1] > lengths[i - 1, j])
                        {
                            lengths[i, j] = lengths[i, j - 1];
                        }
                        else
                        {

                            lengths[i, j] = lengths[i - 1, j];
                        }
                    }

                }
            }
            matrix = lengths;
            return lengths[str1.Length, str2.Length];
        }

        
        /// <summary>
        /// Price of the most recent tick; throws if no tick has been added.
        /// </summary>
        public int Lastprice()
        {
            int size = tick_all.Count-1;
            int lastPrice = tick_all[size].PRICE;

            return lastPrice;
        }

    }
}
