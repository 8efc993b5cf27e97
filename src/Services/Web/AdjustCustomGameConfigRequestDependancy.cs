/*
 * An immutable pair: the name of a custom game config field and the new value for it, both as
 * strings.
 */
namespace Services.Web
{
    public class AdjustCustomGameConfigRequestDependancy
    {
        public readonly string Field;
        public readonly string NewValue;

        public AdjustCustomGameConfigRequestDependancy(string field, string newValue)
        {
            Field = field;
            NewValue = newValue;
        }
    }
}
