/*
 * Callback signatures shared across the FPR namespace for GUI status codes, single string or int
 * arguments, password results, and add or remove notifications keyed by a tooltip and a control
 * name.
 */
namespace TrueSuite.FPR
{
    public delegate void AddToDGHandle(string m_ToolTip, string m_CtrlName);

    public delegate void GUIStatus(int status);

    public delegate void NoArgDelegate();

    public delegate void OneArgDelegate(string arg);

    public delegate void OneIntArgDelegate(int arg);

    public delegate void PasswordStatus(bool status, string password);

    public delegate void RefreshDataDelegate();

    public delegate void RemoveFromDGHandle(string m_ToolTip, string m_CtrlName);

    public delegate void RemoveFromFingerHandle(string m_ToolTip, string m_CtrlName, string m_SourceName);
}

namespace TrueSuite.FPR.Dialog
{
    /// <summary>
    /// Same signature as PasswordStatus but a distinct delegate type, so a PasswordStatus instance
    /// cannot be assigned to it directly.
    /// </summary>
    public delegate void PasswordDelegate(bool status, string password);
}
