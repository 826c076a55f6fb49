namespace GARSALIA.Core
{
    /// <summary>
    /// Takes a <see cref="GarsaliaInterlockerToken"/> for the lifetime of a using block; a null token
    /// is created in place first.
    /// </summary>
    public readonly struct GarsaliaInterlocker : IDisposable
    {
        private readonly GarsaliaInterlockerToken _token;

        public GarsaliaInterlocker(ref GarsaliaInterlockerToken token)
        {
            if (token == null)
            {
                Interlocked.CompareExchange(ref token, new GarsaliaInterlockerToken(), null);
            }
            _token = token;
            _token.Enter();
        }

        public void Dispose() => _token?.Exit();
    }
}
