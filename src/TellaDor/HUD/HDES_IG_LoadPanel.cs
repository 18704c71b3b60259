/*
 * Cargo readouts for a load panel. A Vehicle enum value sits alongside three serializable groups,
 * one each for loader, dumper and backhoe loader. Each group holds a cargo percent display and
 * tonnage displays for where material was unloaded.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_LoadPanel : AbstractHComponentDescriptor
    {
        public VehicleType Vehicle;
        public LoaderIGPanel LoaderInGamePanel;
        public DumperIGPanel DumperInGamePanel;
        public BackhoeLoaderIGPanel BackhoeLoaderInGamePanel;

        public enum VehicleType
        {
            IsLoader,
            IsDumper,
            IsBackhoeLoader
        }


        /// <summary>
        /// These are serializable structs, so Unity edits them inline, and as value types they are
        /// copied whenever they are assigned.
        /// </summary>
        [System.Serializable]
        public struct LoaderIGPanel
        {
            public Percent LoaderCargoPercent;
            public TonsCargo SandUnloadedOnDumper;
            public TonsCargo RocksUnloadedOnDumper;
            public TonsCargo SandUnloadedOnGround;
            public TonsCargo RocksUnloadedOnGround;
        }

        [System.Serializable]
        public struct DumperIGPanel
        {
            public Percent DumperCargoPercent;
            public TonsCargo MaterialUnloadedOnCrusher;
        }

        [System.Serializable]
        public struct BackhoeLoaderIGPanel
        {
            public Percent BackhoeLoaderCargoPercent;
            public TonsCargo SandUnloadedOnDumper;
            public TonsCargo SandUnloadedOnGround;
        }
    }
}
