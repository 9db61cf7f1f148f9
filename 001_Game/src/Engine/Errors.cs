/*
 * Loads a table that maps numeric error codes to message templates from the f_errno text, and
 * turns a code plus string arguments into a readable message. ParseErrors must run first, because
 * until then every nonzero code is reported as unknown. ErrorAlert and ErrorTips both treat code 0
 * as success and otherwise log the formatted message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
namespace Engine
{
    public class Errors
    {
        //编号和配置表映射
        static Dictionary<uint, string> code_errors = new Dictionary<uint, string>();


        public static void ParseErrors()
        {
            SecurityParser sp = new SecurityParser();
            // Each child of the root must hold the code as its first child and the message
            // template as its second. uint.Parse throws on a code that is not a non-negative
            // integer.
            sp.LoadXml(DataManager.Instance.GetText("f_errno"));
            SecurityElement xmlobj = sp.ToXml();
            if (xmlobj != null)
            {
                SecurityElement xeErrno, xeNo, xeError;
                ArrayList arrError = xmlobj.Children;
                for (int i = 0; i < arrError.Count; i++)
                {
                    xeErrno = arrError[i] as SecurityElement;//Errno
                    xeNo = xeErrno.Children[0] as SecurityElement;//<no>
                    xeError = xeErrno.Children[1] as SecurityElement;
                    // The indexer lets a later entry with the same code overwrite an earlier one
                    // instead of throwing.
                    code_errors[uint.Parse(xeNo.Text)] = xeError.Text;
                }
            }
        }
        /// <summary>
        /// Alerts the specified errors.
        /// </summary>
        /// <returns>有错误返回true</returns>
        /// <param name="errorCode">Errors.</param>
        /// <param name="args">参数</param>
        public static bool ErrorAlert(uint errorCode, List<string> args)
        {
            // Code 0 means no error, so nothing is looked up or logged.
            if (errorCode != 0)
            {
                string errdesc = GetError(errorCode, args);
                Logger.Log(errdesc);
                return true;
            }
            return false;
        }
        /// <param name="errorCode">Error code.</param>
        /// <param name="args">Arguments.</param>
        public static bool ErrorTips(uint errorCode, List<string> args)
        {
            if (errorCode != 0)
            {
                string errdesc = GetError(errorCode, args);
                Logger.Log(errdesc);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据错误码和参数，得到错误信息
        /// </summary>
        /// <returns>返回错误信息，如果两个都错误，会提示</returns>
        /// <param name="errorCode">Error code.</param>
        /// <param name="args">Arguments.</param>

        public static string GetError(uint errorCode, List<string> args)
        {
            string errordesc = null;
            code_errors.TryGetValue(errorCode, out errordesc);
            if (errordesc == null)
            {
                return string.Format(Language.Get("unknow"), errorCode);
            }
            try
            {
                string[] strs = args.ToArray();
                // The arguments fill {0}, {1} and so on in order. For a template "{0} needs {1}"
                // with only one argument, Format throws, and the catch returns the raw template
                // with the code and the argument count appended.
                return string.Format(errordesc, strs);
            }
            catch
            {
                return errordesc + "[" + errorCode + "]的不匹配参数" + args.Count;
            }
        }
    }
}
