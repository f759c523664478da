/*
 * Configures and starts the IC card reader for the cashier. When constructed, it launches the
 * reader service executable if no process with that name is running. A background task then polls
 * the card service until setup reports ready, and then until it reports open or stop, opening the
 * device only on open. Selecting a scale type checks it alone and fills port and track from the
 * service defaults. Saving writes them to config and, after a loading delay, reopens the service
 * with the new arguments; CardModel.IsWait drives the busy state throughout.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using K.Core.ViewModels;
using J.Core.Commands;
using K.Core.Tools;
using K.Controls.Controls.Helper;
using K.Core.Events;
using K.Core.Common;

namespace K.CashierModule.ViewModels
{
    public class CardViewModel:BaseViewModel
    {
        public ICardDeviceService cardService;
        public CardModel CardModel { get; set; }
        public DelegateCommand<object> SelectCommand { get; set; }
        public DelegateCommand<object> SaveCommand { get; set; }


        public CardViewModel(IContainerExtension containerExtension):base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            CardModel = new CardModel();
            SelectCommand=new DelegateCommand<object>(select);
            SaveCommand = new DelegateCommand<object>(Save);
            LoadData();
        }

        /// <summary>
        /// IC卡初始化
        /// </summary>
        private void LoadData()
        {
            try
            {
                CardModel.IsWait = false;

                string name = "km_readcard";
                string fullName = AppDomain.CurrentDomain.BaseDirectory + @"ICService\" + name + ".exe";
                // 判断IC卡服务
                Process[] processes = Process.GetProcessesByName(name);
                // Init with an empty dictionary runs only when the service process was just
                // started here; if a process with that name already exists, neither the launch nor
                // Init happens.
                if (processes == null || processes.Length == 0)
                {
                    Process.Start(fullName);
                    cardService.Init(new Dictionary<string, string>());
                    this.logger?.Info("启动IC卡服务成功");
                }

                //检测设备是否已连接成功
                Task.Factory.StartNew(() =>
                {
                    CardModel.IsWait = true;
                    Thread.Sleep(200);

                    bool ok = false;

                    // First phase: call SetupCard every 500 ms until it returns a
                    // CardResultDataModel with RetCode "1"; a null or different result simply
                    // retries.
                    while (!ok)
                    {
                        var res = cardService.SetupCard(null) as CardResultDataModel;
                        if (res != null)
                        {
                            ok=res.RetCode == "1";

                            if (ok)
                            {
                                CardModel.IsWait = false;
                            }
                        }

                        Thread.Sleep(500);
                    }

                    bool go = false;
                    bool isOk = false;

                    // Second phase: RetCode "0" ends the loop and allows Open, "2" ends it without
                    // opening, and any other code or a null result keeps polling every 500 ms.
                    while (!go)
                    {
                        var res = cardService.SetupCard(null) as CardResultDataModel;
                        if (res != null)
                        {
                            if (res.RetCode == "0")
                            {
                                go = true;
                                isOk = true;
                            }
                            else if(res.RetCode == "2")
                            {
                                go = true;
                            }
                        }

                        Thread.Sleep(500);
                    }

                    if (isOk)
                    {
                        cardService.Open();
                    }

                });
            }
            catch (Exception e)
            {
                this.logger?.Info("启动IC卡服务失败:" + e.Message);
            }
        }

        private void select(object obj)
        {
            // obj is compared by its ToString text against each ScaleType, so an unknown value
            // leaves both the checked entry and the port and track settings unchanged.
            if (obj!=null)
            {
                var data = CardModel.ScaleTypeList.Where(x => x.ScaleType == obj.ToString()).FirstOrDefault();
                if (data!=null)
                {
                    foreach (var item in CardModel.ScaleTypeList)
                    {
                        item.Check = false;
                    }

                    data.Check = true;

                    var defaultArgs = cardService.GetDefaultArgs(data.ScaleType);
                    // Port and track are replaced only when the service returns defaults; a null
                    // or empty result keeps the values already in CardModel.
                    if (defaultArgs != null && defaultArgs.Count > 0)
                    {
                        CardModel.Com = defaultArgs["CardCom"];
                        CardModel.Track = defaultArgs["CardTrack"];
                    }
                }
            }
        }

        private void Save(object obj)
        {
            // Only the first checked entry counts; with none checked, nothing is written, reopened
            // or published.
            var scale = CardModel.ScaleTypeList.Where(x => x.Check == true).FirstOrDefault();
            if (scale!=null)
            {
                ConfigHelper.WriteValue("CardType", scale.ScaleType);
                ConfigHelper.WriteValue("CardCom", CardModel.Com);
                ConfigHelper.WriteValue("CardTrack", CardModel.Track);

                CardModel.IsWait = true;
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(CommHelper.GetLoadingDelayTime()).Wait();

                    // Close, reinit and open run on the UI thread; Invoke blocks this task until
                    // they finish, so IsWait is cleared only after the global flags are set and
                    // the message is published.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        cardService.Close();

                        // An empty ScaleType leaves the service closed, yet OpenAfter still sets
                        // both global flags.
                        if (!string.IsNullOrEmpty(scale.ScaleType))
                        {
                            var argsConfig = new Dictionary<string, string>();
                            argsConfig.Add("CardType", scale.ScaleType);
                            argsConfig.Add("CardCom", CardModel.Com);
                            argsConfig.Add("CardTrack", CardModel.Track);
                            cardService.Init(argsConfig);
                            cardService.Open();
                        }
                        GlobalClass.HasCard = GlobalClass.IsContinueReadCard = cardService.OpenAfter();

                        this.eventAggregator.GetEvent<SettingMessageEvent>().Publish("保存成功");
                    }));

                    CardModel.IsWait = false;
                });
            }
        }
    }
}
