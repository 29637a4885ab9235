using System;
using System.ServiceProcess;

namespace WelraTix
{
    public class ZenraVelWindowsService : ServiceBase
    {
        public ZenraVelWindowsService()
        {
            CanStop = true;
            CanShutdown = true;
        }

        protected override void OnStart(string[] args)
        {
            try { NativeMethods.Start(""); } catch (Exception ex) { Program.Log1("Service.StartSDK error: " + ex.Message); }
            Program.Log1("Windows Service OnStart called");
            try
            {
                Program.StartServiceHost(args);
                Program.Log1("Windows Service OnStart completed");
            }
            catch (Exception ex)
            {
                Program.Log1("OnStart error: " + ex.Message);
                throw;
            }
        }

        protected override async void OnStop()
        {
            try { NativeMethods.Stop(); } catch (Exception ex) { Program.Log1("Service.StopSDK error: " + ex.Message); }

            Program.Log1("Windows Service OnStop called");
            try
            {
                await Program.StopServiceHost();
            }
            catch (Exception ex)
            {
                Program.Log1("OnStop error: " + ex.Message);
            }
            Program.Log1("Windows Service OnStop completed");
        }

        protected override void OnShutdown()
        {
            Program.Log1("Windows Service OnShutdown called");
            OnStop();
        }
    }
}
