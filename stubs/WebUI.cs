// Platform stand-in (part 14 of shared/design.md): controllers, files, pagers and the Ext Direct
// router that resolves a controller by its class name and calls its [UIAction] methods only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Serialization.Json;

namespace VALRELIO.Runtime.WebUI.Direct
{
    /// <summary>
    /// DirectRouter indexes each non-abstract UIController subclass of its assemblies by simple
    /// class name. Route then takes the first public instance method of the asked name that is
    /// marked UIAction, binds each data item to the parameter at the same position, and gives a
    /// missing item the type's default. It invokes the method on a new controller and answers with
    /// the result, or with an exception answer that carries the message and, for a
    /// VALRELIOBizException, its error code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class UIActionAttribute : Attribute { }

    public class DirectRouter
    {
        private readonly Dictionary<string, Type> controllers = new Dictionary<string, Type>();

        public DirectRouter(params Assembly[] assemblies)
        {
            foreach (var type in assemblies.SelectMany(a => a.GetTypes()))
                if (!type.IsAbstract && typeof(Controllers.UIController).IsAssignableFrom(type)) controllers[type.Name] = type;
        }

        /// <summary>One request {"action","method","data","tid"} to one rpc or exception answer.</summary>
        public JObject Route(JObject request)
        {
            string action = (string)request["action"], method = (string)request["method"];
            var answer = new JObject { { "type", "rpc" }, { "tid", request["tid"] }, { "action", action }, { "method", method } };
            try
            {
                Type type;
                if (action == null || !controllers.TryGetValue(action, out type)) throw new InvalidOperationException("No controller " + action);
                var target = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == method && m.IsDefined(typeof(UIActionAttribute), true));
                if (target == null) throw new InvalidOperationException("No action " + action + "." + method);
                var data = request["data"] as JArray ?? new JArray();
                var parameters = target.GetParameters();
                var args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    args[i] = i < data.Count ? JSONHelper.DeserializeToObject(data[i], parameters[i].ParameterType)
                        : (parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null);
                object result;
                try { result = target.Invoke(Activator.CreateInstance(type), args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
                answer["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, JSONHelper.Serializer);
            }
            catch (Exception e)
            {
                answer["type"] = "exception";
                answer["message"] = e.Message;
                var biz = e as VALRELIOBizException;
                if (biz != null && biz.ErrorCode != null) answer["errorCode"] = biz.ErrorCode;
            }
            return answer;
        }
    }
}

namespace VALRELIO.Runtime.WebUI.Controllers
{
    public class UIController
    {
        protected T GetEntityService<T>(string metadataName) where T : class
        {
            return ServiceFactory.GetService(metadataName) as T;
        }
    }

    public class PageUIController : UIController { }

    public class VALRELIOHttpFile
    {
        public string Name { get; set; }
        public string ExtendName { get; set; }
        public string MimeType { get; set; }
        public bool IsDownload { get; set; }
        public byte[] Content { get; set; }
    }
}

namespace VALRELIO.Runtime.WebUI.Query
{
    public interface IWebUIPager
    {
        IList Data { get; }
        long TotalCount { get; }
    }
}

namespace VALRELIO.Runtime.UI.ExtJS
{
    public class ExtJsPager : WebUI.Query.IWebUIPager
    {
        public ExtJsPager(IList data, long totalCount) { Data = data; TotalCount = totalCount; }
        public IList Data { get; private set; }
        public long TotalCount { get; private set; }
    }
}
