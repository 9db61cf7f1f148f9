/*
 * Writes an object graph to a file with BinaryFormatter and reads it back. Reading resolves types
 * through UBinder and returns null on any exception.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

namespace XMLSerialize
{
	class SerializeUtils
	{
		public static void serializer(string path , object data)
		{
			// FileMode.Create makes a new file or truncates an existing one.
			using(FileStream fs  = new FileStream(path , FileMode.Create))
			{
				IFormatter f = new BinaryFormatter() ;//二进制格式化对象
				f.Serialize(fs , data);//格式化对象并存入文件
				fs.Close();
			}
		}

		public static object deserializer(string path)
		{
			try
			{
				using(FileStream fs = new FileStream(path , FileMode.Open , FileAccess.Read , FileShare.Read))
				{
					IFormatter f = new BinaryFormatter();//二进制格式化对象
					// Looks types up in the executing assembly.
					f.Binder = new UBinder();
					object obj = f.Deserialize(fs);//读取文件中数据并解析存如obj
					fs.Close();
					return obj;
				}
			}
			catch(Exception e)
			{

			}
			// Reached only when opening or deserializing throws, so callers must treat null as
			// failure.
			return null;
		}
	}
}
