/*
 * Serves recorded telemetry during a replay: a semicolon-separated file is read into one timeline
 * per channel, mapping replay index to value, and GetValue reads the channel at the replay
 * service's current index. Gaps between recorded indices are interpolated and the tail is padded
 * to the replay's last index. If the path lookup, the file or its parsing fails, the timelines are
 * empty and ExistsTelemetryInfo is false, yet the service still becomes ready.
 */
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Telemetry
{
    public class ReplayTelemetryService : ITelemetryService
    {
        /// <summary>
        /// Channel name from the header row to a map of replay index to value.
        /// </summary>
        Dictionary<string, Dictionary<int, float>> timeLine = new Dictionary<string, Dictionary<int, float>>();
        /// <summary>
        /// Numbers in the file are parsed with Spanish culture, where the comma is the decimal
        /// separator: 12,5 reads as 12.5.
        /// </summary>
        static CultureInfo cultureInfo = new CultureInfo("es-ES");

        #region WiredServices
        [Inject] private ISceneReplayService replayService;
        [Inject] private IErrorHandler errorHandler;
        [Inject] private IContextService context;
        [Inject] private IGlobalTelemetryService _globalTelemetryService;

        private StreamReader reader;
        private FileStream stream;
        private bool hasTelemetryFile;

        #endregion WiredServices

        #region Override Methods
        public string ServiceName
        {
            get
            {
                return GetType().ToString();
            }
        }

        public bool IsServiceReady
        {
            get;
            private set;
        }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        #endregion Override Methods

        #region Public Methods
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string filePath = null;
            try
            {
                // If the lookup throws, the failure is reported at INFO severity and filePath
                // stays null, which File.Exists treats as missing.
                filePath = context.GetVariableValue<string>("TelemetryFilePath");
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                if (OnServiceFailed != null)
                    OnServiceFailed(this, (int)ErrorServiceCode.FailedInSetup, SEVERITY.INFO, e.Message);
            }
            _globalTelemetryService.SubscribeTelemetryService (this);
            if (!File.Exists (filePath)) {
                Debug.LogError(string.Format("File [{0}] not found", filePath));
                hasTelemetryFile = false;
            } else {
                hasTelemetryFile = true;
                try {
                    OpenTelemetryFile (filePath);
                    ReadTelemetryFile ();
                } catch (Exception e) {
                    Debug.LogError (string.Format ("File [{0}] not found after decompress operation\n {1}", filePath, e.Message));
                    hasTelemetryFile = false;
                    timeLine.Clear ();
                }
            }
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }

        public void FinalizeInScene()
        {
            _globalTelemetryService.UnsubscribeTelemetryService ();
            // The timeline becomes null, so GetValue, TryGetValue and ContainsId must not be
            // called after finalization.
            timeLine.Clear ();
            timeLine = null;
            if (ObjectUtil.IsNotNull(stream)) {
                stream.Close();
            }
            if (ObjectUtil.IsNotNull(reader)) {
                reader.Close();
            }
        }

        public void OnExerciseEndInScene()
        {
        }
        void OpenTelemetryFile(string path)
        {
            stream = new FileStream(path, FileMode.Open);
            reader = new StreamReader(stream);
        }
        void ReadTelemetryFile()
        {
			timeLine = new Dictionary<string, Dictionary<int, float>>();
			// An empty file makes ReadLine return null and Split throw, which the caller's catch
			// handles as no telemetry.
			string[] split = reader.ReadLine().Split(';');
			BuildFirstLine(split);
			// Keys are snapshotted once; BuildLine writes each value column to the key at the same
			// position, so this order must follow the header's column order.
			var keys = timeLine.Keys.ToList();
			var timeStamps = new List<int>();
			while (!reader.EndOfStream)
			{
				split = reader.ReadLine().Split (';');
                // The last column is the row's integer replay index; a value that is not an
                // integer throws and aborts the whole read.
                int index = Int32.Parse (split [split.Length - 1]);
				timeStamps.Add(index);
				BuildLine(split, keys, index);
			}
			FinishTelemetryTimeLine(keys, timeStamps);
            keys.Clear();
            timeStamps.Clear();
        }

        void BuildFirstLine(string[] split)
        {
            // Columns 0 to 3 and the final index column are not channels, e.g. header
            // a;b;c;d;RPM;Speed;Idx gives channels RPM and Speed.
            for (int i = 4; i < split.Length -1; i++)
            {
                timeLine[split[i]] = new Dictionary<int, float>();
            }
        }

        void BuildLine(string[] split, List<string> keys, int index)
        {
            float val;
            var backIdx = 0;
            for (int i = 4; i < split.Length - 1; i++)
            {
                // A cell that fails to parse is stored as 0, since TryParse sets its out value to
                // 0 on failure.
                Single.TryParse(split[i], NumberStyles.Float, cultureInfo, out val);
                timeLine[keys[backIdx++]][index] = val;
            }
        }


		void FinishTelemetryTimeLine(List<string> keys,List<int> timeStamps)
		{
			// startKey is the highest index filled so far and only moves forward, so a stamp not
			// above the previous one fills nothing; with no data rows timeStamps[0] throws and the
			// read counts as failed.
			var startKey = timeStamps[0];
			//add until first reference time 
			for (var j = 0; j < timeStamps[0]; j++)
			{
				foreach (var key in keys)
				{
					timeLine[key][j] = 0;
				}
			}

			for (var i = 1; i < timeStamps.Count; i++)
			{
				
				while (startKey <timeStamps[i])
				{
					startKey++;
					
					foreach (var key in keys)
					{
						// Each filled index blends the two surrounding recorded values; Mathf.Lerp
						// clamps its factor to 0..1.
						var startValue = timeLine[key][timeStamps[i-1]];
						var endValue = timeLine[key][timeStamps[i]];
						var lerp = MathUtils.Scale(startKey, timeStamps[i-1], timeStamps[i], 0, 1);
						
						// The gear channel is not blended but takes the later recorded value: gear
						// 2 at index 10 and 3 at 14 make indices 11 to 14 all read 3.
						if (key.Equals(TelemetryId.GearShift.Header))
						{
							timeLine[key][startKey] = endValue;
						}
						else
						{
							timeLine[key][startKey] = Mathf.Lerp(startValue, endValue, lerp);
						}

					}
				}
			}
			
			while (startKey < replayService.LastReplayIndex) { // sometimes telemetry file has less entries (ex: RPM)
				startKey++;
				foreach (var key in keys) {
					timeLine [key] [startKey] = timeLine [key] [startKey - 1];
				}
			}
		}


		public float GetValue(TelemetryId id)
		{
			float value = 0;
			if (ObjectUtil.IsNotNull(replayService))
			{
				// A channel or index missing from the timeline throws KeyNotFoundException here,
				// which TryGetValue avoids; without a replay service the result is 0.
				value = timeLine[id.Header][replayService.CurrentReplayIndex];
			}
			return value;
		}

		public bool TryGetValue(TelemetryId id, out float value)
		{
			Dictionary<int, float> telem;
			// Returns false with value -1 when the channel or the current index is absent.
			if (timeLine.TryGetValue(id.Header, out telem) && telem.TryGetValue(replayService.CurrentReplayIndex, out value))
				return true;
			value = -1;
			return false;
		}

		public bool ContainsId(TelemetryId id)
		{
			return (ObjectUtil.IsNotNull(replayService) && timeLine.ContainsKey(id.Header));
		}

		#endregion Public Methods

        public bool ExistsTelemetryInfo() {
            return hasTelemetryFile;
        }
    }
}
