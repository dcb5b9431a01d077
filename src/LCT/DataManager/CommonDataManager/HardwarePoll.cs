/*
 * Checks whether one scan board answers a polling check, blocking the caller until the
 * asynchronous check reports back or the timeout ends, and logs every failed outcome.
 */
using System;
using System.Threading;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.PollingScannerRegister;
using LCT.DataManager.TGDataManager;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;

namespace LCT.DataManager.CommonDataManager
{
    public static class HardwarePoll
    {
        public static bool CheckScannerIsFree(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew scanBoardPosition, int timeout, int interval, int executeCount)
        {
            AutoResetEvent pollAutoResetEvent = new AutoResetEvent(false);
            PollingScannerRegisterAccessor pollingAccess = new PollingScannerRegisterAccessor(serverProxy);
            CheckResult pollResult = CheckResult.OK;
            string exMessage = string.Empty;
           
            // The position is narrowed to the pack fields: sender and port to byte, and the scan
            // board index to ushort. interval and executeCount go to ExcuteCheck unchanged.
            pollingAccess.ExcuteCheck(serverProxy, new PollingScannerRegisterAccessor.PackInfo()
            {
                Com = scanBoardPosition.SelectedPortName,
                Sender = (byte)scanBoardPosition.SenderIndex,
                Port = (byte)scanBoardPosition.PortIndex,
                Scanner = (ushort)scanBoardPosition.ScanBdIndex
            }, interval, executeCount).Then(result =>
            {
                pollResult = result;
                pollAutoResetEvent.Set();
            }).Catch((Exception ex) =>
            {
                exMessage = ex.Message;
                pollAutoResetEvent.Set();
                SystemLogCtrl.Error("HardwarePoll >> CheckScannerIsFree >> " + ex.Message);
            });

            // Both callbacks signal the event: Then passes the check result, and Catch passes the
            // exception message, which it also logs.
            bool signalled = pollAutoResetEvent.WaitOne(timeout, false);
            // After a timeout the check may still call Set, so only a signalled handle is released.
            if (signalled)
            {
                pollAutoResetEvent.Dispose();
            }
            // Success needs three things: the event was signalled in time, the result is OK, and
            // no exception message was recorded. Any other outcome logs the position and timing
            // arguments and returns false.
            if (!(signalled && pollResult == CheckResult.OK && string.IsNullOrEmpty(exMessage)))
            {
                SystemLogCtrl.Error(string.Format("HardwarePoll >> CheckScannerIsFree >> 轮训详情：{0}-{1}-{2}-{3}-{4}-{5}-{6}", scanBoardPosition.SelectedPortName, scanBoardPosition.SenderIndex, scanBoardPosition.PortIndex, scanBoardPosition.ScanBdIndex, timeout, interval, executeCount));
                // pollResult is still OK only if no Then callback changed it. That covers a
                // timeout and also the exception path, and both are logged with the timeout
                // message.
                if (pollResult == CheckResult.OK)
                {
                    SystemLogCtrl.Error("HardwarePoll >> CheckScannerIsFree >> 轮训超时！ ");
                    
                }
                else
                {
                    SystemLogCtrl.Error("HardwarePoll >> CheckScannerIsFree >> 轮训失败：" + pollResult);
                }
                return false;
            }
            return true;

        }
    }
}
