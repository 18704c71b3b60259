// Stand-in for AGX Dynamics (native API): vectors, rigid bodies, shapes, geometries and their contacts and the wind and water controller, keeping the state set on them.
namespace agx
{
    public struct Vec3
    {
        public double x, y, z;

        public Vec3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quat
    {
        public double x, y, z, w;

        public Quat(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    /// <summary>
    /// A body's frame: its position and rotation.
    /// </summary>
    public class Frame
    {
        public Vec3 Translate;
        public Quat Rotate = new Quat(0, 0, 0, 1);
    }

    public class RigidBody
    {
        public enum MotionControl
        {
            KINEMATICS,
            DYNAMICS
        }

        private readonly Frame _frame = new Frame();
        private readonly Frame _cmFrame = new Frame();
        private MotionControl _motionControl = MotionControl.DYNAMICS;

        public Vec3 Velocity { get; private set; }

        public void setVelocity(Vec3 velocity) => Velocity = velocity;

        public Vec3 getVelocity() => Velocity;

        public void addForce(Vec3 force)
        {
        }

        public Frame getFrame() => _frame;

        public Frame getCmFrame() => _cmFrame;

        public void setCmPosition(Vec3 position) => _cmFrame.Translate = position;

        /// <summary>
        /// Sets the centre of mass at a point given in world coordinates, or in the body's own
        /// frame.
        /// </summary>
        public void setCmPosition(Vec3 position, bool worldCoordinates)
        {
            if (!worldCoordinates)
            {
                setCmPosition(position);
                return;
            }
            Vec3 t = _frame.Translate;
            Quat q = _frame.Rotate;
            double dx = position.x - t.x, dy = position.y - t.y, dz = position.z - t.z;
            // The inverse rotation: v + 2w(u x v) + 2u x (u x v), with u the conjugate's vector part.
            double ux = -q.x, uy = -q.y, uz = -q.z;
            double cx = uy * dz - uz * dy, cy = uz * dx - ux * dz, cz = ux * dy - uy * dx;
            setCmPosition(new Vec3(dx + 2 * (q.w * cx + uy * cz - uz * cy), dy + 2 * (q.w * cy + uz * cx - ux * cz), dz + 2 * (q.w * cz + ux * cy - uy * cx)));
        }

        public void setMotionControl(MotionControl motionControl) => _motionControl = motionControl;

        public MotionControl getMotionControl() => _motionControl;

        /// <summary>
        /// Gives a kinematic body the velocity that takes it to the pose in dt, and the pose it
        /// has at the end of that step.
        /// </summary>
        public void moveTo(Vec3 position, Quat rotation, double dt)
        {
            var from = _frame.Translate;
            Velocity = new Vec3((position.x - from.x) / dt, (position.y - from.y) / dt, (position.z - from.z) / dt);
            _frame.Translate = position;
            _frame.Rotate = rotation;
        }
    }
}

namespace agxCollide
{
    public class Shape
    {
    }

    public class Sphere : Shape
    {
        public Sphere(double radius)
        {
        }

        public void setRadius(double radius)
        {
        }
    }

    public class Geometry
    {
        private bool _sensor;

        public Geometry(Shape shape)
        {
        }

        public void setSensor(bool sensor) => _sensor = sensor;

        public bool isSensor() => _sensor;
    }

    public class GeometryPair
    {
        public Geometry first;
        public Geometry second;
    }

    /// <summary>
    /// A contact between two geometries, as a step of the simulation finds it.
    /// </summary>
    public class GeometryContact
    {
        private readonly GeometryPair _pair;

        public GeometryContact(Geometry first, Geometry second)
        {
            _pair = new GeometryPair { first = first, second = second };
        }

        public GeometryPair getGeometryPair() => _pair;
    }
}

namespace agxModel
{
    public class AerodynamicsParameters
    {
    }

    public class WindAndWaterController
    {
        public void setEnableAerodynamics(object native, bool enable)
        {
        }
    }
}
