namespace ZenleRix
{
    /// <summary>
    /// A named, untyped value; WatchVar gives it its type.
    /// </summary>
    public class WatchVarBase
    {
        public string name;
        protected object _value;

        public WatchVarBase(string name)
        {
            this.name = name;
        }

        public WatchVarBase(string name, object value)
        {
            this.name = name;
            _value = value;
        }
    }
}
