/*
 * Carries the damage amount for one hit; a default instance deals zero.
 */
namespace Horror.Traits
{
    public struct DamageInfo
    {
        public DamageInfo(int damage)
        {
            Damage = damage;
        }

        public int Damage { get; private set; }
    }
}
