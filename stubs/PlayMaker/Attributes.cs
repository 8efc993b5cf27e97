// Stand-in for HutongGames.PlayMaker's action attributes: the action's category, tooltip, editor hints (array element type included) and required fields, read by an editor only.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// This enum holds only two of the many categories that PlayMaker's ActionCategory offers.
    /// </summary>
    public enum ActionCategory
    {
        GameLogic,
        Lights
    }

    public enum UIHint
    {
        None,
        Variable,
        Layer,
        FsmString
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public readonly string Category;

        public ActionCategoryAttribute(ActionCategory category)
        {
            Category = category.ToString();
        }

        public ActionCategoryAttribute(string category)
        {
            Category = category;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string Text;

        public TooltipAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public readonly UIHint Hint;

        public UIHintAttribute(UIHint hint)
        {
            Hint = hint;
        }
    }

    /// <summary>
    /// This enum has only GameObject, while PlayMaker's VariableType also covers float, int, bool,
    /// string and other kinds.
    /// </summary>
    public enum VariableType
    {
        GameObject
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ArrayEditorAttribute : Attribute
    {
        public readonly VariableType ElementType;

        public ArrayEditorAttribute(VariableType elementType)
        {
            ElementType = elementType;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }
}
