using System;
using System.ComponentModel;
using System.Threading;
using DryingTime;
using System.Timers;

namespace WComp.Beans
{
    [Bean(Category = "SmartDrying")]
    public class TimeToDry
    {

        public delegate void BoolValueEventHandler(bool val);
        public delegate void StringValueEventHandler(string val);
        private Boolean haveClothes;

        CalculateTimeThread calculTime;
        Thread calculThread;

        /// <summary>
        /// The worker thread starts with the component and keeps running until the first stop. It is a
        /// background thread, so it doesn't keep the process alive.
        /// </summary>
        public TimeToDry()
        {
            //Instenciation de la classe calculTime
            calculTime = new CalculateTimeThread();
            //Instanciation du thread avec le delegate de type DoWork
            calculThread = new Thread(new ThreadStart(calculTime.DoWork));
            calculThread.IsBackground = true;
            //demarrage du thread
            calculThread.Start();
        }
        //Déclaration des événements : présence de linge, fin du séchage et temps écoulé
        public event BoolValueEventHandler PropertyChanged;
        public event StringValueEventHandler StringChanged;
        public event StringValueEventHandler getTime;

        /// <summary>
        /// Setting this property changes the flag and fires PropertyChanged without starting or
        /// stopping the timing.
        /// </summary>
        public Boolean haveClothesProperty
        {
            set
            {
                haveClothes = value;
                FireBoolEvent(haveClothes);
            }
            get { return haveClothes; }
        }

        //Méthode appelée par beans pour démarrer ou stopper le séchage
        public void Time(bool arg)
        {
            //initialiise les heures de début et de fin. Démarre le comptage
            if (haveClothes == false && arg == true)
            {
                // Timing starts only on a false-to-true change; a repeated true while clothes are
                // present is ignored.
                calculTime.RequestStart();
                haveClothes = arg;
                FireBoolEvent(haveClothes);
            }
            //arrête le comptage. Lance l'événement endTime pour que l'applicatio soit avertie de la fin du sèchage
            if (haveClothes == true && arg == false)
            {
                // Timing stops only on a true-to-false change. Hours leaves out whole days, so 1
                // day 2 h 3 min 4 s is reported as "2h 3min 4s".
                TimeSpan t = calculTime.RequestStop();
                FireStringEvent(t.Hours + "h " + t.Minutes + "min " + t.Seconds + "s");

                haveClothes = arg;
                FireBoolEvent(haveClothes);
            }
        }

        public void getInstantTime()
        {
            // This measures from the last recorded start even when no clothes are present or the
            // timing has stopped.
            TimeSpan t = DateTime.Now - calculTime.startTime;
            InstantTime(t.Hours + "h " + t.Minutes + "min " + t.Seconds + "s");
        }

        //Méthode pour lancer l'événement de présence de linge
        private void FireBoolEvent(bool val)
        {
            
            // With no subscribers the event is null, so firing it does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(val);
            }
        }

        private void FireStringEvent(String val)
        {
            if (StringChanged != null)
            {
                StringChanged(val);
            }

        }

        private void InstantTime(String val)
        {
            if (getTime != null)
            {
                getTime(val);
            }

        }

    }

    
}
