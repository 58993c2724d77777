using System;
using System.Threading;
using WComp.Util;

namespace DryingTime
{
    public class CalculateTimeThread
    {
        //Propriété de la classe. Heure de fin de séchage
        public DateTime endTime;
        //Propriété de la classe. Heure de début de séchage
        public DateTime startTime;
        //Attribut de stop du calcul
        private volatile Boolean _shouldStop;
        //Attribut de dmmarrage du calcul
        private volatile Boolean _shouldStart;

        public void DoWork()
        {
            while (!_shouldStop)
            {
                // If the work of your thread is scheduled, do it
                while (_shouldStart)
                {
                    
                }

                    // Avoid busy waiting when _shouldStop is not set, yield the 
                    // processor to other threads for one second.
                    Thread.Sleep(1000);
                
            }
        }

        /// <summary>
        /// Sets the stop flag, so DoWork leaves its loop after its current one-second sleep and the
        /// worker thread ends; later starts only record timestamps.
        /// </summary>
        public TimeSpan RequestStop()
        {
            _shouldStop = true;
            _shouldStart = false;
            endTime = DateTime.Now;

            Logger.Info("StartTime : " + startTime.Hour + "h " + startTime.Minute + "Min " + startTime.Second + "s");
            Logger.Info("endTime : "+endTime.Hour+"h"+endTime.Minute+ "min " +endTime.Second +"s");

            // The result is endTime minus startTime. If no start was requested, startTime is
            // DateTime's default value and the span covers centuries.
            return endTime.Subtract(startTime);
        }
        
        public void RequestStart()
        {
            // Records the start time before raising the flag.
            startTime=DateTime.Now;
            _shouldStart = true;
        }
    }
}
