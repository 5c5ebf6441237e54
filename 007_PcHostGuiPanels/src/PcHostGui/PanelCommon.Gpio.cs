using System;
using System.Reflection;
using VelvaLin;
using VelvaLin.OltLowLevel;

namespace PcHostGui
{
    public partial class PanelCommon
    {
        /// <summary>The message set's description of a GPIO purpose; null for a value it does not name.</summary>
        public static string GetNiceName(TkOltGpioPurpose pPurpose)
        {
            FieldInfo field = typeof(TkOltGpioPurpose).GetField(pPurpose.ToString());
            if (field == null)
                return null;
            object[] comments = field.GetCustomAttributes(typeof(CommentAttribute), false);
            return comments.Length > 0 ? ((CommentAttribute)comments[0]).Text : pPurpose.ToString();
        }
    }
}
