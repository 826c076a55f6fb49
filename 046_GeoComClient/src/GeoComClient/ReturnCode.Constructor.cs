namespace GeoComClient
{
    public partial class ReturnCode<T>
    {
        /// <summary>
        /// A code without a value; <see cref="Value"/> stays default.
        /// </summary>
        private ReturnCode(int result)
        {
            this.Result = result;
        }
    }
}
