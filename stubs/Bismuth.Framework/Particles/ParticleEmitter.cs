// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Particles
{
    /// <summary>
    /// While active, spawns SpawnRate particles a second at Position; each drifts and fades out
    /// over its life.
    /// </summary>
    public class ParticleEmitter
    {
        private const float LifeTime = 0.5f;

        private class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        public float SpawnRate { get; set; }
        public Vector2 Position { get; set; }
        public bool IsActive { get; set; }

        private readonly List<Particle> _particles = new List<Particle>();
        private readonly Random _random = new Random();
        private float _spawnCounter;

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle particle in _particles)
            {
                particle.Age += elapsed;
                particle.Position += particle.Velocity * elapsed;
            }
            _particles.RemoveAll(p => p.Age >= LifeTime);

            if (!IsActive)
            {
                _spawnCounter = 0;
                return;
            }

            for (_spawnCounter += SpawnRate * elapsed; _spawnCounter >= 1; --_spawnCounter)
            {
                var velocity = new Vector2((float)_random.NextDouble() - 0.5f, (float)_random.NextDouble() - 0.5f) * 60;
                _particles.Add(new Particle { Position = Position, Velocity = velocity });
            }
        }

        public void Draw(SpriteBatch spriteBatch, Texture2D texture, Color color)
        {
            var origin = new Vector2(texture.Width, texture.Height) * 0.5f;
            foreach (Particle particle in _particles)
            {
                spriteBatch.Draw(texture, particle.Position, null, color * (1 - particle.Age / LifeTime), 0, origin, 1.0f, SpriteEffects.None, 0);
            }
        }
    }
}
