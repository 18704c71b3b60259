/*
 * Holds sound-bank identifiers as static readonly AudioID and AudioGroupID instances, grouped into
 * nested classes by kind so that call sites write names like AudioConstants.Event.Horn_On. Each
 * AudioID wraps its name string as written, and each AudioGroupID pairs a value name with its
 * group name. Because the fields are static readonly, each identifier is built once and shared by
 * every caller.
 */
namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The names of the sound bank's events, parameters, states and switches.
    /// </summary>
    public static class AudioConstants
    {
        /// <summary>
        /// Each field's name equals the string it wraps, so the field for a bank name can be found
        /// by that name.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// Start and stop pairs such as Amb_On and Amb_Off, Horn_On and Horn_Off, or Weather_On
            /// and Weather_Off are separate IDs rather than one toggled ID.
            /// </summary>
            public static readonly AudioID Air_Brake = new AudioID("Air_Brake");
            public static readonly AudioID Amb_Off = new AudioID("Amb_Off");
            public static readonly AudioID Amb_On = new AudioID("Amb_On");
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Arm_Pull_On = new AudioID("Arm_Pull_On");
            public static readonly AudioID Arm_Push_On = new AudioID("Arm_Push_On");
            public static readonly AudioID Belt_On = new AudioID("Belt_On");
            public static readonly AudioID Bus_Close_Door = new AudioID("Bus_Close_Door");
            public static readonly AudioID Bus_Open_Door = new AudioID("Bus_Open_Door");
            public static readonly AudioID Bus_Stop_Bell = new AudioID("Bus_Stop_Bell");
            public static readonly AudioID Chains_Off = new AudioID("Chains_Off");
            public static readonly AudioID Chains_On = new AudioID("Chains_On");
            public static readonly AudioID Collision = new AudioID("Collision");
            public static readonly AudioID Collision_Cone = new AudioID("Collision_Cone");
            public static readonly AudioID Cough = new AudioID("Cough");
            public static readonly AudioID Crowd_Bus_In = new AudioID("Crowd_Bus_In");
            /// <summary>
            /// Drop_Earth_On, Drop_Earth_Off and the Rolling_Earth switch share "Earth" only by
            /// name; nothing here links them.
            /// </summary>
            public static readonly AudioID Drop_Earth_Off = new AudioID("Drop_Earth_Off");
            public static readonly AudioID Drop_Earth_On = new AudioID("Drop_Earth_On");
            public static readonly AudioID Entrance_Ramp = new AudioID("Entrance_Ramp");
            /// <summary>
            /// Fork movement has one ID per direction: UP, DOWN, L and R, plus pitch UP and DOWN.
            /// </summary>
            public static readonly AudioID Fork_Movement_DOWN = new AudioID("Fork_Movement_DOWN");
            public static readonly AudioID Fork_Movement_L = new AudioID("Fork_Movement_L");
            public static readonly AudioID Fork_Movement_Pitch_DOWN = new AudioID("Fork_Movement_Pitch_DOWN");
            public static readonly AudioID Fork_Movement_Pitch_UP = new AudioID("Fork_Movement_Pitch_UP");
            public static readonly AudioID Fork_Movement_R = new AudioID("Fork_Movement_R");
            public static readonly AudioID Fork_Movement_UP = new AudioID("Fork_Movement_UP");
            public static readonly AudioID Fork_Slide_On = new AudioID("Fork_Slide_On");
            public static readonly AudioID Gear = new AudioID("Gear");
            public static readonly AudioID Gear_Grinds = new AudioID("Gear_Grinds");
            public static readonly AudioID Hit_Fork = new AudioID("Hit_Fork");
            public static readonly AudioID Horn_Off = new AudioID("Horn_Off");
            public static readonly AudioID Horn_On = new AudioID("Horn_On");
            public static readonly AudioID Indicadores_Off = new AudioID("Indicadores_Off");
            public static readonly AudioID Indicadores_On = new AudioID("Indicadores_On");
            public static readonly AudioID Interior_Velocity = new AudioID("Interior_Velocity");
            public static readonly AudioID Joint_In = new AudioID("Joint_In");
            public static readonly AudioID Joint_Out = new AudioID("Joint_Out");
            public static readonly AudioID Marcha_In = new AudioID("Marcha_In");
            public static readonly AudioID Motor_In = new AudioID("Motor_In");
            public static readonly AudioID Motor_Off = new AudioID("Motor_Off");
            public static readonly AudioID Motor_On = new AudioID("Motor_On");
            /// <summary>
            /// Movement, Movement_Bus and Movement_Truck are three independent IDs; nothing here
            /// picks one by vehicle.
            /// </summary>
            public static readonly AudioID Movement = new AudioID("Movement");
            public static readonly AudioID Movement_Bus = new AudioID("Movement_Bus");
            public static readonly AudioID Movement_Truck = new AudioID("Movement_Truck");
            public static readonly AudioID Piloto_Error = new AudioID("Piloto_Error");
            public static readonly AudioID Reverse_On = new AudioID("Reverse_On");
            public static readonly AudioID Rolling_Off = new AudioID("Rolling_Off");
            public static readonly AudioID Rolling_On = new AudioID("Rolling_On");
            public static readonly AudioID Sensor_Park_On = new AudioID("Sensor_Park_On");
            public static readonly AudioID SholveArm_Stop = new AudioID("SholveArm_Stop");
            public static readonly AudioID Sholve_InOut_Off = new AudioID("Sholve_InOut_Off");
            public static readonly AudioID Sholve_In_On = new AudioID("Sholve_In_On");
            public static readonly AudioID Sholve_On_Pull = new AudioID("Sholve_On_Pull");
            public static readonly AudioID Sholve_On_Push = new AudioID("Sholve_On_Push");
            public static readonly AudioID Snowplough_Off = new AudioID("Snowplough_Off");
            public static readonly AudioID Snowplough_On = new AudioID("Snowplough_On");
            public static readonly AudioID Stabilizer_Off = new AudioID("Stabilizer_Off");
            public static readonly AudioID Stabilizer_On = new AudioID("Stabilizer_On");
            public static readonly AudioID Telephone = new AudioID("Telephone");
            public static readonly AudioID Weather_Off = new AudioID("Weather_Off");
            public static readonly AudioID Weather_On = new AudioID("Weather_On");
        }

        /// <summary>
        /// Parameter IDs use the same AudioID type as events, so the nested class, not the type,
        /// shows which kind a name is.
        /// </summary>
        public static class Parameters
        {
            /// <summary>
            /// Aquaplaning is also an event name; the same string here is a separate AudioID
            /// instance.
            /// </summary>
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Crowd_Intensity_Bus_In = new AudioID("Crowd_Intensity_Bus_In");
            public static readonly AudioID Distance = new AudioID("Distance");
            public static readonly AudioID MasterVolume = new AudioID("MasterVolume");
            public static readonly AudioID Pitch = new AudioID("Pitch");
            public static readonly AudioID Rpm = new AudioID("Rpm");
            public static readonly AudioID Velocity = new AudioID("Velocity");
            public static readonly AudioID WeatherVolume = new AudioID("WeatherVolume");
        }

        /// <summary>
        /// State and Switch IDs take the value first and the group second: Door_Bus_Open wraps
        /// "Open" in group "Door_Bus".
        /// </summary>
        public static class State
        {
            /// <summary>
            /// These door states are unrelated objects to the Bus_Close_Door and Bus_Open_Door
            /// events above, despite the similar names.
            /// </summary>
            public static readonly AudioGroupID Door_Bus_Close = new AudioGroupID("Close", "Door_Bus");
            public static readonly AudioGroupID Door_Bus_Open = new AudioGroupID("Open", "Door_Bus");
            /// <summary>
            /// Tunnel_In and Tunnel_Out share the group "Tunnel" and differ only in the value.
            /// </summary>
            public static readonly AudioGroupID Tunnel_In = new AudioGroupID("In", "Tunnel");
            public static readonly AudioGroupID Tunnel_Out = new AudioGroupID("Out", "Tunnel");
        }

        /// <summary>
        /// The Weather group holds None plus rain, snow and hail, each at Low, Mid and High.
        /// </summary>
        public static class Switch
        {
            /// <summary>
            /// The trailing underscore is in the field name only; the field wraps "None" in the
            /// Weather group, not a group of its own.
            /// </summary>
            public static readonly AudioGroupID None_ = new AudioGroupID("None", "Weather");
            /// <summary>
            /// Rolling_Earth is the only switch outside the Weather group.
            /// </summary>
            public static readonly AudioGroupID Rolling_Earth = new AudioGroupID("Earth", "Rolling");
            /// <summary>
            /// Field names put the group first and the level last, so Weather_Hail_Mid is the value
            /// "Hail_Mid" in group "Weather"; alphabetical order lists High before Low before Mid.
            /// </summary>
            public static readonly AudioGroupID Weather_Hail_High = new AudioGroupID("Hail_High", "Weather");
            public static readonly AudioGroupID Weather_Hail_Low = new AudioGroupID("Hail_Low", "Weather");
            public static readonly AudioGroupID Weather_Hail_Mid = new AudioGroupID("Hail_Mid", "Weather");
            public static readonly AudioGroupID Weather_Rain_High = new AudioGroupID("Rain_High", "Weather");
            public static readonly AudioGroupID Weather_Rain_Low = new AudioGroupID("Rain_Low", "Weather");
            public static readonly AudioGroupID Weather_Rain_Mid = new AudioGroupID("Rain_Mid", "Weather");
            public static readonly AudioGroupID Weather_Snow_High = new AudioGroupID("Snow_High", "Weather");
            public static readonly AudioGroupID Weather_Snow_Low = new AudioGroupID("Snow_Low", "Weather");
            public static readonly AudioGroupID Weather_Snow_Mid = new AudioGroupID("Snow_Mid", "Weather");
        }
    }
}
