// Stand-in for the central REST server that the DX service calls through the service contracts of
// Elleza.IXRORIO.Core (names as in DXService's ServiceContext.GetServiceURL). Each contract is served at
// http://127.0.0.1:<port>/<ServiceName>/ by one class emitted at start whose methods all hand on to
// Handler.Invoke; GET DX/Ping/ answers the plain text true.
// Start: mono RestServer.exe [port] [data.json]   (defaults from RestServer.exe.config)
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Threading;

namespace RestServer
{
    [ServiceContract]
    public interface IPing
    {
        [OperationContract]
        [WebGet(UriTemplate = "")]
        Stream Ping();
    }

    public static class Program
    {
        // Service name and contract, as ServiceContext.GetServiceURL pairs them.
        static readonly string[] g_services =
        {
            "Account:IAccountService", "User:IUserService", "Translation:ITranslationService", "Settings:ISettingsService",
            "Status:IStatusService", "Plant:IPlantService", "DX:IDxService", "Equipment:IEquipmentService",
            "MobileService:IMobileService", "MessagingTemplate:IMessagingTemplateService", "Shift:IShiftService",
            "RTVSettings:IRTVSettingsService", "CustomVariable:ICustomVariableService", "Part:IPartService",
            "CustomCommand:ICustomCommandService", "TMACField:ITMACFieldService", "TMACCurrentStatus:ITMACCurrentStatusService",
            "EquipmentProcess:IEquipmentProcessService", "IO:IFileUploadService", "IdealTime:IIdealTimeService",
            "Communication:ICommunicationService", "Item:IItemService", "Security:ISecurityService", "TableSync:ITableSyncService",
            "Metric:IMetricService", "WorkOrder:IWorkOrderService", "ScheduledDowntime:IScheduledDowntimeService",
            "Constants:IConstantsService", "Expression:IExpressionService", "Snapshot:IDxSnapshotService", "Device:IDeviceService",
            "DXFile:IDXFileService", "ODI:IODIService", "External:IExternalService", "DCI:IDCIService", "Alarm:IAlarmService"
        };
        static Type g_service;

        public static ServiceHost Start(int p_nPort, string p_sDataFile)
        {
            Handler.Load(p_sDataFile);
            var sBase = "http://127.0.0.1:" + p_nPort + "/";
            var services = new Dictionary<string, Type> { { "DX/Ping", typeof(IPing) } };
            foreach (var parts in g_services.Select(s => s.Split(':')))
            {
                var contract = typeof(Elleza.IXRORIO.Core.ServiceContracts.IAccountService).Assembly.GetType("Elleza.IXRORIO.Core.ServiceContracts." + parts[1]);
                if (contract == null)
                {
                    Console.Error.WriteLine("Not built in Elleza.IXRORIO.Core: " + parts[1]);
                    continue;
                }
                services.Add(parts[0], contract);
            }
            g_service = g_service ?? implement(services.Values.ToArray());
            var host = new ServiceHost(g_service, new Uri(sBase));
            host.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
            var binding = new WebHttpBinding { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            binding.ReaderQuotas.MaxStringContentLength = binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            foreach (var service in services)
            {
                // All services share one listener (Mono gives each listener its own waiting thread).
                var endpoint = host.AddServiceEndpoint(service.Value, binding, service.Key + "/");
                endpoint.ListenUri = new Uri(sBase);
                endpoint.Behaviors.Add(new StandInBehavior());
                // Mono's dispatcher takes the first template that matches the request's method: literal routes go first.
                var operations = endpoint.Contract.Operations;
                var sorted = operations.OrderBy(o => o.SyncMethod?.GetCustomAttributes(false).Select(a => (a as WebGetAttribute)?.UriTemplate ?? (a as WebInvokeAttribute)?.UriTemplate)
                    .FirstOrDefault(t => t != null)?.Count(c => c == '{') ?? 0).ToList();
                operations.Clear();
                sorted.ForEach(operations.Add);
            }
            host.Open();
            return host;
        }

        // A class implementing the contracts whose every method calls Handler.Invoke(contract, method, args).
        static Type implement(Type[] p_contracts)
        {
            var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("RestServer.Services"), AssemblyBuilderAccess.Run).DefineDynamicModule("Services");
            var type = module.DefineType("RestServer.Services.StandIn", TypeAttributes.Public | TypeAttributes.Class, typeof(object), p_contracts);
            foreach (var method in p_contracts.SelectMany(c => c.GetMethods()))
            {
                var parameters = method.GetParameters();
                var builder = type.DefineMethod(method.DeclaringType.Name + "." + method.Name, MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    method.ReturnType, parameters.Select(p => p.ParameterType).ToArray());
                var il = builder.GetILGenerator();
                il.Emit(OpCodes.Ldtoken, method.DeclaringType);
                il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
                il.Emit(OpCodes.Ldtoken, method);
                il.Emit(OpCodes.Ldtoken, method.DeclaringType);
                il.Emit(OpCodes.Call, typeof(MethodBase).GetMethod("GetMethodFromHandle", new[] { typeof(RuntimeMethodHandle), typeof(RuntimeTypeHandle) }));
                il.Emit(OpCodes.Castclass, typeof(MethodInfo));
                il.Emit(OpCodes.Ldc_I4, parameters.Length);
                il.Emit(OpCodes.Newarr, typeof(object));
                for (int i = 0; i < parameters.Length; i++)
                {
                    var parameterType = parameters[i].ParameterType;
                    il.Emit(OpCodes.Dup);
                    il.Emit(OpCodes.Ldc_I4, i);
                    if (parameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldnull);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg, i + 1);
                        if (parameterType.IsValueType)
                        {
                            il.Emit(OpCodes.Box, parameterType);
                        }
                    }
                    il.Emit(OpCodes.Stelem_Ref);
                }
                il.Emit(OpCodes.Call, typeof(Handler).GetMethod("Invoke"));
                if (method.ReturnType == typeof(void))
                {
                    il.Emit(OpCodes.Pop);
                }
                else
                {
                    il.Emit(method.ReturnType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, method.ReturnType);
                }
                il.Emit(OpCodes.Ret);
                type.DefineMethodOverride(builder, method);
            }
            return type.CreateType();
        }

        public static void Main(string[] args)
        {
            var nPort = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"]);
            var sDataFile = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["DataFile"];
            var host = Start(nPort, sDataFile);
            Console.WriteLine("REST stand-in on http://127.0.0.1:" + nPort + "/ (" + host.Description.Endpoints.Count + " services), data " + Path.GetFullPath(sDataFile));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
