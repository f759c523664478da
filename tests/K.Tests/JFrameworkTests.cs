/*
 * Exercises the J.Core container, event aggregator, module manager and dialog parameters directly,
 * with no WPF window running. The container tests register services on a fresh
 * UnityContainerExtension and let it build SampleViewModel through its constructor, which then
 * resolves a named printer and a helper itself. The event tests publish through EventAggregator
 * and remove subscriptions by token, including from inside a running handler. The dialog tests
 * parse a query string into DialogParameters and read typed values back. The module test shares
 * static counters on CountingModule, so it resets them first and then counts every RegisterTypes
 * and OnInitialized call.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// J.Core 容器、事件、模块及对话框参数（均不依赖 WPF 运行）
    /// </summary>
    public class JFrameworkTests
    {
        #region 容器

        public interface IPrinter { }

        public class UsbPrinter : IPrinter { }

        /// <summary>
        /// Registered as a concrete type with no interface, so resolving it twice checks that a
        /// self-registered singleton stays one instance.
        /// </summary>
        public class PrintHelper { }

        /// <summary>
        /// 与项目视图模型相同：构造函数取 IContainerExtension，再从中解析服务
        /// </summary>
        public class SampleViewModel
        {
            /// <summary>
            /// The container fills both parameters. The body then resolves IPrinter under the name
            /// "Usb", so resolving this class fails unless that named registration already exists.
            /// </summary>
            public SampleViewModel(IContainerExtension containerExtension, IEventAggregator eventAggregator)
            {
                ContainerExtension = containerExtension;
                EventAggregator = eventAggregator;
                Printer = containerExtension.Resolve<IPrinter>("Usb");
                Helper = containerExtension.Resolve<PrintHelper>();
            }

            /// <summary>
            /// Kept so the test can check that the container passes itself in as
            /// IContainerExtension.
            /// </summary>
            public IContainerExtension ContainerExtension { get; }
            public IEventAggregator EventAggregator { get; }
            public IPrinter Printer { get; }
            public PrintHelper Helper { get; }
        }

        [Fact]
        public void Container_builds_view_model_through_constructor_and_keeps_singletons_single()
        {
            // A fresh container per test keeps singleton registrations from leaking between tests.
            var container = new UnityContainerExtension();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IPrinter, UsbPrinter>("Usb");
            container.RegisterSingleton<PrintHelper>();

            // SampleViewModel is never registered, so the container builds it from its
            // constructor. Each Resolve gives a new view model, while its dependencies come from
            // the singleton registrations.
            var first = container.Resolve<SampleViewModel>();
            var second = container.Resolve<SampleViewModel>();

            Assert.NotSame(first, second);
            // The container hands out itself for IContainerExtension, which is what lets a view
            // model resolve further services.
            Assert.Same(container, first.ContainerExtension);
            Assert.IsType<UsbPrinter>(first.Printer);
            Assert.Same(first.Printer, second.Printer);
            Assert.Same(first.Helper, second.Helper);
            Assert.Same(first.EventAggregator, container.Resolve<IEventAggregator>());
        }

        [Fact]
        public void Container_keeps_names_apart_and_creates_transients_anew()
        {
            var container = new UnityContainerExtension();
            // Register rather than RegisterSingleton, so each Resolve of the name creates a new
            // UsbPrinter.
            container.Register<IPrinter, UsbPrinter>("Usb");

            Assert.NotSame(container.Resolve<IPrinter>("Usb"), container.Resolve<IPrinter>("Usb"));
            // Only "Usb" is registered, so asking for any other name throws instead of returning
            // the Usb printer.
            Assert.ThrowsAny<Exception>(() => container.Resolve<IPrinter>("Net"));
        }

        #endregion

        #region 事件

        public class TextEvent : PubSubEvent<string> { }

        /// <summary>
        /// Payload-less event: subscribers pass an Action and Publish takes no argument.
        /// </summary>
        public class PlainEvent : PubSubEvent { }

        /// <summary>
        /// An object payload lets the test see the null that a bare Publish() sends.
        /// </summary>
        public class ObjectEvent : PubSubEvent<object> { }

        [Fact]
        public void Subscriber_gets_payload_until_unsubscribed_by_token()
        {
            IEventAggregator aggregator = new EventAggregator();
            var received = new List<string>();
            // The returned token is the only handle for removing this subscription later.
            var token = aggregator.GetEvent<TextEvent>().Subscribe(s => received.Add(s));

            aggregator.GetEvent<TextEvent>().Publish("a#b");
            // 与项目一致：按 EventBase 保存凭证，再取消订阅
            var eventDic = new Dictionary<EventBase, SubscriptionToken> { { aggregator.GetEvent<TextEvent>(), token } };
            // Unsubscribe is called through the EventBase key, so removal works without knowing
            // the payload type.
            foreach (var item in eventDic)
            {
                item.Key.Unsubscribe(item.Value);
            }
            // Published after unsubscribing, so received must not gain "c".
            aggregator.GetEvent<TextEvent>().Publish("c");

            Assert.Equal(new[] { "a#b" }, received);
            // Contains shows the token itself is gone, not only that delivery stopped.
            Assert.False(aggregator.GetEvent<TextEvent>().Contains(token));
        }

        [Fact]
        public void Subscriber_may_unsubscribe_while_event_is_published()
        {
            var aggregator = new EventAggregator();
            int plainCount = 0, otherCount = 0;
            // Declared as null first so the lambda can capture the variable and read the token
            // once Subscribe has returned.
            SubscriptionToken token = null;
            token = aggregator.GetEvent<PlainEvent>().Subscribe(() =>
            {
                plainCount++;
                // A handler removing its own subscription during Publish must not stop the other
                // subscriber on the same publish. After two publishes, plainCount is 1 and
                // otherCount is 2.
                aggregator.GetEvent<PlainEvent>().Unsubscribe(token);
            });
            aggregator.GetEvent<PlainEvent>().Subscribe(() => otherCount++);

            aggregator.GetEvent<PlainEvent>().Publish();
            aggregator.GetEvent<PlainEvent>().Publish();

            Assert.Equal(1, plainCount);
            Assert.Equal(2, otherCount);
        }

        [Fact]
        public void Publish_without_argument_sends_null_payload()
        {
            var aggregator = new EventAggregator();
            // A non-null starting value proves the handler ran and wrote null.
            object payload = "unset";
            aggregator.GetEvent<ObjectEvent>().Subscribe(o => payload = o);

            aggregator.GetEvent<ObjectEvent>().Publish();

            Assert.Null(payload);
        }

        #endregion

        #region 对话框参数

        [Fact]
        public void DialogParameters_parse_query_unescaped_and_convert_values()
        {
            // The value holds a space and a literal %20. Comparing it with json unchanged shows
            // values come back exactly as written, with no URL decoding.
            var json = "{\"code\":\"a b%20c\",\"x\":1}";
            // The trailing pairs cover an empty value (empty=) and a key with no '=' (novalue).
            // The key with no '=' is not stored.
            IDialogParameters parameters = new DialogParameters($"icontype=fail&logo=true&amt=12.50&count=3&result={json}&empty=&novalue");

            Assert.Equal("fail", parameters.GetValue<string>("icontype"));
            Assert.True(parameters.GetValue<bool>("logo"));
            Assert.Equal(12.50m, parameters.GetValue<decimal>("amt"));
            Assert.Equal(3, parameters.GetValue<int>("count"));
            Assert.Equal(json, parameters.GetValue<string>("result"));
            // An empty value and a missing key both read as default(T): false for bool, and null
            // for string.
            Assert.False(parameters.GetValue<bool>("empty"));
            Assert.False(parameters.GetValue<bool>("missing"));
            Assert.Null(parameters.GetValue<string>("missing"));
            Assert.False(parameters.ContainsKey("novalue"));
            // A present but non-boolean value is not defaulted. Converting "fail" throws
            // FormatException.
            Assert.Throws<FormatException>(() => parameters.GetValue<bool>("icontype"));
        }

        [Fact]
        public void DialogParameters_keep_added_objects_and_report_strings_as_query()
        {
            Func<bool> check = () => true;
            // The collection initializer calls Add with a delegate, so non-string values sit
            // beside the parsed strings.
            var parameters = new DialogParameters("target=ModifySaleAllowanceView&scene=1") { { "Check", check } };
            parameters.Add("param2", "{\"id\":2}");

            // Objects come back as the same instance, without conversion.
            Assert.Same(check, parameters.GetValue<Func<bool>>("Check"));
            // TryGetValue converts the stored string "1" to int.
            Assert.True(parameters.TryGetValue("scene", out int scene));
            Assert.Equal(1, scene);
            Assert.False(parameters.TryGetValue("other", out string _));
            // GetParametersJson rebuilds only the string entries as key=value joined by &, in
            // insertion order. The delegate under Check is left out.
            Assert.Equal("target=ModifySaleAllowanceView&scene=1&param2={\"id\":2}", parameters.GetParametersJson());
            Assert.Equal(new[] { "Check" }, parameters.Where(o => !(o.Value is string)).Select(o => o.Key));
        }

        #endregion

        #region 模块

        /// <summary>
        /// OnDemand keeps Run from loading the module. It loads only when LoadModule asks for this
        /// ModuleName.
        /// </summary>
        [Module(ModuleName = "CountingModule", OnDemand = true)]
        public class CountingModule : IModule
        {
            /// <summary>
            /// The counters are static, so a second load with a new instance still adds to them.
            /// </summary>
            public static int Registered;
            public static int Initialized;
            public static readonly List<CountingModule> Instances = new List<CountingModule>();

            public void RegisterTypes(IContainerRegistry containerRegistry)
            {
                Registered++;
                Instances.Add(this);
                // Registers into the manager's container, which OnInitialized then resolves from.
                containerRegistry.RegisterSingleton<PrintHelper>();
            }

            public void OnInitialized(IContainerProvider containerProvider)
            {
                // 与项目模块一致：初始化时已能解析 RegisterTypes 中注册的类型
                Assert.NotNull(containerProvider.Resolve<PrintHelper>());
                Initialized++;
            }
        }

        [Fact]
        public void Module_loads_once_and_again_after_state_reset()
        {
            // Reset because the statics outlive earlier runs in the same process.
            CountingModule.Registered = CountingModule.Initialized = 0;
            CountingModule.Instances.Clear();
            var container = new UnityContainerExtension();
            var catalog = new ModuleCatalog();
            catalog.AddModule(new ModuleInfo(typeof(CountingModule)));
            IModuleManager manager = new ModuleManager(catalog, container);

            // Run alone leaves the on-demand module NotStarted.
            manager.Run();
            Assert.Equal(ModuleState.NotStarted, manager.GetModuleState("CountingModule"));

            manager.LoadModule("CountingModule");
            // The second LoadModule does nothing while the state is Initialized, so both counters
            // stay at 1.
            manager.LoadModule("CountingModule");
            Assert.Equal(1, CountingModule.Registered);
            Assert.Equal(1, CountingModule.Initialized);
            Assert.Equal(ModuleState.Initialized, manager.GetModuleState("CountingModule"));

            // 与 ShellView.SetModuleNoStart 相同的重置方式
            manager.Modules.FirstOrDefault(o => o.ModuleName == "CountingModule").State = ModuleState.NotStarted;
            // With the state set back to NotStarted, the manager creates a new module instance and
            // registers and initializes it again, so both counts reach 2.
            manager.LoadModule("CountingModule");

            Assert.Equal(2, CountingModule.Registered);
            Assert.Equal(2, CountingModule.Initialized);
            Assert.NotSame(CountingModule.Instances[0], CountingModule.Instances[1]);
            // A name not in the catalog throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => manager.LoadModule("DoubleScreenModule"));
        }

        #endregion
    }
}
