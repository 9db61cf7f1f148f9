/*
 * Parses a comma-separated string with square-bracket nesting into an object array of ints,
 * floats, strings and nested List<object> values, using one lazily created instance.
 */
using System.Collections.Generic;

public class BTTool
{
  private static BTTool m_instance = null;
  private BTTool() { }

  public static BTTool Instance
  {
    get
    {
      if (null == m_instance)
      {
        m_instance = new BTTool();
      }

      return m_instance;
    }
  }
    public object[] StrToList(string str)
    { 
        // This turns each bracket into its own token before splitting. Example: "[1,[2.5,a]]"
        // becomes "[,1,[,2.5,a,],]", giving the tokens [ 1 [ 2.5 a ] ]. That parses to one List
        // holding 1 and a List of 2.5f and "a".
        string newStr = str.Replace("[", "[,").Replace("]", ",]").Replace(",,", ",");

        string[] args = newStr.Trim(new char[] { ' ', '"' }).Split(new char[] { ',' } );

        List<object> list = new List<object>();
        if (str == "")
            return list.ToArray();

        int index = 0;
        Go(args, list, ref index, args.Length);
        
        return list.ToArray();
    }

    private void Go(string[] strList, List<object> list, ref int index, int length)
    {
        string arg = strList[index++];

        int r_int = 0;
        float r_fl = 0;

        // Int parsing is tried first, so "3" becomes an int and only non-integers become floats,
        // with any other text kept as a string; each token adds one recursion level.
        if (int.TryParse(arg, out r_int))
        {
            list.Add(r_int);
        }
        else if (float.TryParse(arg, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out r_fl))
        {
            list.Add(r_fl);
        }
        else if (arg == "[")
        {
            var r_list = new List<object>();

            Go(strList, r_list, ref index, length);

            list.Add(r_list);
        }
        else if( arg == "]" )
        {
            //out
            return;
        }
        else
        {
            list.Add(arg);
        }

        if(index >= length)
        {
            return;
        }

        Go(strList, list, ref index, length);
    }

}
