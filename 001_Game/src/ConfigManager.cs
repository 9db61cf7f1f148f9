/*
 * Keeps a grid of 100 rows by 14 columns of strings in config.txt under the local cache path. The
 * file is read once when the instance is built, and the whole grid is rewritten on every SetCell.
 * Each line is one row, with cells separated by single spaces.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class ConfigManager : Singleton<ConfigManager>
{
    FileStream m_kFS = null;
    string[,] cells;

    String filePath = URL.localCachePath + "config.txt";
    readonly int cols = 14;
    readonly int rows = 100;

    public string[,] Cells
    {
        get{ return cells; }
    }

    public int Rows
    {
        get { return rows; }
    }

    public int Cols
    {
        get { return cols; }
    }

	public ConfigManager ( )
	{
        // Cells that the file does not fill stay null until they are set.
        cells = new string[rows, cols];

        string direct = Path.GetDirectoryName(filePath);
        if (!Directory.Exists(direct))
            Directory.CreateDirectory(direct);

        Read();
	}
    
    void Read()
    {
        // OpenOrCreate means a missing file yields an empty grid instead of an error. Lines past
        // row 100 and fields past column 14 are ignored.
        m_kFS = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader rd = new StreamReader(m_kFS, Encoding.UTF8);
        string line;
        int i = 0;
        while ((line = rd.ReadLine()) != null)
        {
            if (i >= rows)
                break;
            // Splitting on a single space means a value containing a space is read back as several
            // cells.
            String[] strs = line.Split(' ');
            for (int j = 0; j < strs.Length; j++)
            {
                if (j >= cols)
                    break;
                cells[i, j] = strs[j];
            }
            i++;
        }
        m_kFS.Close();
        m_kFS = null;
    }

    /// <summary>
    /// row must be in 0 to 99 and col in 0 to 13, or the array access throws. Each call rewrites
    /// the whole file.
    /// </summary>
    public void SetCell(int row, int col, string value)
    {
        cells[row, col] = value;
        Flush();
    }

    public string GetCell(int row, int col)
    {
        return cells[row, col];
    }

    private void Flush()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < rows; i++)
        {
            string line = "";
            for (int j = 0; j < cols; j++)
                line += cells[i, j] + (j < cols - 1 ? " " : "");

            stringBuilder.Append(line + (i < rows - 1 ? "\r\n" : ""));
        }
        Byte[] outdata = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString());

        // Truncate needs the file to exist, which it does because Read created it in the
        // constructor.
        m_kFS = File.Open(filePath, FileMode.Truncate, FileAccess.ReadWrite); 
        m_kFS.Write(outdata, 0, outdata.Length);
        m_kFS.Flush();
        m_kFS.Close();
        m_kFS = null;
    }

    public void Close()
    {
        if (m_kFS != null) m_kFS.Close();
        m_kFS = null;
    }
}
