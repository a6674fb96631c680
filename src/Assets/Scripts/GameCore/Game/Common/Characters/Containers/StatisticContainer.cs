/*
 * Holds five integer statistics for a character and mirrors them to a network property store under
 * fixed string keys. Local setters store the value, raise OnChange, then write the property if a
 * store is attached. Store callbacks read the property back, cast it to int and raise OnChange
 * without writing it back, so a remote change is not sent out again. Serialize and Deserialize
 * turn the five values into one colon-separated string and back. Dispose clears listeners and
 * removes the store callbacks.
 */
using System;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers
{
    public class StatisticContainer : IStatisticContainer
    {
        /// <summary>
        /// Raised with no argument after any statistic changes, whether from a setter or from the
        /// network, so listeners read whichever properties they need.
        /// </summary>
        public event Action OnChange;

        /// <summary>
        /// Null until SetNetworkPlayerProperties is called; until then setters only change local
        /// values and raise OnChange.
        /// </summary>
        private INetworkProperties _networkPlayerProperties;
        
        /// <summary>
        /// Each key is used for SetProperty, GetProperty, subscribe and unsubscribe alike, so
        /// renaming one renames the network property everywhere in this class.
        /// </summary>
        private const string KillsKey = "kills";
        private const string DeathsKey = "deaths";
        private const string AssistsKey = "assists";
        private const string InternalDangerKey = "internalDanger";
        private const string PublicDangerKey = "publicDanger";
        
        #region Statistic

        public int Kills { get; private set; }
        public int Deaths { get; private set; }
        public int Assists { get; private set; }
        
        public int InternalDanger { get; private set; }
        public int PublicDanger { get; private set; }

        /// <summary>
        /// OnChange fires before the network write, so local listeners see the new value even when
        /// no store is attached.
        /// </summary>
        public void SetKills(int kills)
        {
            Kills = kills;
            
            OnChange?.Invoke();

            _networkPlayerProperties?.SetProperty(KillsKey, Kills);
        }

        public void SetDeaths(int deaths)
        {
            Deaths = deaths;
            
            OnChange?.Invoke();

            _networkPlayerProperties?.SetProperty(DeathsKey, Deaths);
        }

        public void SetAssists(int assists)
        {
            Assists = assists;
            
            OnChange?.Invoke();

            _networkPlayerProperties?.SetProperty(AssistsKey, Assists);
        }

        public void SetInternalDanger(int internalDanger)
        {
            InternalDanger = internalDanger;
            
            OnChange?.Invoke();

            _networkPlayerProperties?.SetProperty(InternalDangerKey, InternalDanger);
        }

        public void SetPublicDanger(int publicDanger)
        {
            PublicDanger = publicDanger;
            
            OnChange?.Invoke();

            _networkPlayerProperties?.SetProperty(PublicDangerKey, PublicDanger);
        }

        /// <summary>
        /// Each call subscribes all five callbacks on the given store without removing any earlier
        /// subscriptions, and Dispose unsubscribes only from the store held last, so this is meant
        /// to be called once.
        /// </summary>
        public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
        {
            if (networkPlayerProperties == null)
            {
                throw new ArgumentNullException(nameof(networkPlayerProperties));
            }

            _networkPlayerProperties = networkPlayerProperties;
            
            _networkPlayerProperties.SubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
            _networkPlayerProperties.SubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
            _networkPlayerProperties.SubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
            _networkPlayerProperties.SubscribeChangeProperty(InternalDangerKey, UpdateInternalDangerFromProperties);
            _networkPlayerProperties.SubscribeChangeProperty(PublicDangerKey, UpdatePublicDangerFromProperties);
        }

        /// <summary>
        /// Runs when the store reports a kills change; a null property leaves Kills unchanged and
        /// raises nothing, and the unboxing cast throws InvalidCastException if the stored value is
        /// not a boxed int.
        /// </summary>
        private void UpdateKillsFromProperties()
        {
            var kills = _networkPlayerProperties.GetProperty(KillsKey);

            if (kills != null)
            {
                Kills = (int) kills;

                OnChange?.Invoke();
            }
        }
        
        private void UpdateDeathsFromProperties()
        {
            var deaths = _networkPlayerProperties.GetProperty(DeathsKey);

            if (deaths != null)
            {
                Deaths = (int) deaths;

                OnChange?.Invoke();
            }
        }
        
        private void UpdateAssistsFromProperties()
        {
            var assists = _networkPlayerProperties.GetProperty(AssistsKey);

            if (assists != null)
            {
                Assists = (int) assists;

                OnChange?.Invoke();
            }
        }
        
        private void UpdateInternalDangerFromProperties()
        {
            var internalDanger = _networkPlayerProperties.GetProperty(InternalDangerKey);

            if (internalDanger != null)
            {
                InternalDanger = (int) internalDanger;

                OnChange?.Invoke();
            }
        }
        
        private void UpdatePublicDangerFromProperties()
        {
            var publicDanger =_networkPlayerProperties.GetProperty(PublicDangerKey);

            if (publicDanger != null)
            {
                PublicDanger = (int) publicDanger;

                OnChange?.Invoke();
            }
        }
        
        /// <summary>
        /// Order is fixed as kills, deaths, assists, internal danger, public danger; for example 0,
        /// 1, 3, 0 and 3 give "0:1:3:0:3".
        /// </summary>
        public string Serialize()
        {
            //serialization data
            //Sample: 0:1:3:0:3
            var dataString =
                Kills + ":" +
                Deaths + ":" +
                Assists + ":" +
                InternalDanger + ":" +
                PublicDanger;

            return dataString;
        }

        /// <summary>
        /// Null or empty input leaves every value unchanged; fewer than five parts throws
        /// IndexOutOfRangeException and a non-numeric part throws FormatException, with fields
        /// parsed before the failure already set.
        /// </summary>
        public void Deserialize(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            var dataArray = value.Split(':');
            // Values are assigned straight to the properties, so neither OnChange nor the network
            // store is touched here.
            Kills = int.Parse(dataArray[0]);
            Deaths = int.Parse(dataArray[1]);
            Assists = int.Parse(dataArray[2]);
            InternalDanger = int.Parse(dataArray[3]);
            PublicDanger = int.Parse(dataArray[4]);
        }

        #endregion

        /// <summary>
        /// OnChange is cleared first so no listener hears later updates, then each callback is
        /// removed with the same key and method it was added with.
        /// </summary>
        public void Dispose()
        {
            OnChange = null;

            if (_networkPlayerProperties != null)
            {
                _networkPlayerProperties.UnSubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
                _networkPlayerProperties.UnSubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
                _networkPlayerProperties.UnSubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
                _networkPlayerProperties.UnSubscribeChangeProperty(InternalDangerKey, UpdateInternalDangerFromProperties);
                _networkPlayerProperties.UnSubscribeChangeProperty(PublicDangerKey, UpdatePublicDangerFromProperties);
            }
        }
    }
}
