// Platform stand-in (part 13 of shared/design.md): the script engine manager, a plain stand-in; no
// scripts run here.
namespace VALRELIO.Runtime.Scripts
{
    public class ScriptEngine { }

    public class ScriptContext { }

    public class ScriptEngineManager
    {
        public static readonly ScriptEngineManager Manager = new ScriptEngineManager();
        public ScriptEngine GetDefaultEngine() { return new ScriptEngine(); }
        public ScriptContext CreateContext() { return new ScriptContext(); }
    }
}
