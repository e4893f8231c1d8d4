// Stand-in for the Facebook SDK (Facebook.Unity): nothing is reached, and nothing in src/ reads what
// Init does.
namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() { }
    }
}
