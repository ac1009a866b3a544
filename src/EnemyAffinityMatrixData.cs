/*
 * Keeps, in one asset loaded from Resources, an Affinity value (None, NotGreat or Always) for
 * every pair of enemy groups. _indices maps each Enemy.GroupType to a row number and _matrix holds
 * the square grid flattened into one array. Lookups turn both groups into row numbers before
 * reading or writing, and writes set both orientations so the grid stays symmetric. ResizeMatrix
 * rebuilds both fields from the current enum values, keeping the affinities of groups that already
 * had a row.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyAffinityMatrix", menuName = "Data/EnemyAffinityMatrix", order = 1)]
public class EnemyAffinityMatrixData : ScriptableObject
{
    [Serializable]
    public class Matrix
    {
        [SerializeField]
        private int _dimension;
        [SerializeField]
        private Affinity[] _values;
        public Matrix(int dimension)
        {
            _dimension = dimension;
            _values = new Affinity[dimension * dimension];
        }
        private int GetIndex(int x, int y)
        {
            // Row-major layout: cell (x, y) sits at x * dimension + y, so with a dimension of 3,
            // cell (1, 2) is at index 5.
            return x * _dimension + y;
        }
        public Affinity GetValue(int x, int y)
        {
            int index = GetIndex(x, y);
            // Only the upper bound is checked, so an index past the end reads as None; callers in
            // this class pass only non-negative indices.
            if (index < _values.Length)
            {
                return _values[index];
            }
            return Affinity.None;
        }
        public void SetValue(int x, int y, Affinity value)
        {
            int index = GetIndex(x, y);
            if (index < _values.Length)
            {
                _values[index] = value;
            }
        }
    }

    [Serializable]
    public class GroupIndexPair
    {
        public GroupIndexPair() { }
        public GroupIndexPair(Enemy.GroupType Key, int Value)
        {
            this.Key = Key;
            this.Value = Value;
        }
        public Enemy.GroupType Key;
        public int Value;
    }

    public enum Affinity
    {
        None = 0,
        NotGreat = 10,
        Always = 20
    }

    private static EnemyAffinityMatrixData _instance = null;
    public static EnemyAffinityMatrixData instance
    {
        get
        {
            if (_instance == null)
            {
                // Loaded on first access; if Resources finds no asset at that path the field stays
                // null and the next access tries again.
                _instance = (EnemyAffinityMatrixData)Resources.Load("Data/EnemyAffinityMatrix");
            }
            return _instance;
        }
    }

    [SerializeField]
    private GroupIndexPair[] _indices = new GroupIndexPair[1];
    [SerializeField]
    private Matrix _matrix = new Matrix(1);

    /// <summary>
    /// Linear search that returns the row stored for g, or -1 when g has no entry; taking the array
    /// as a parameter lets ResizeMatrix search the old mapping too.
    /// </summary>
    private int GetEnemyGroupIndex(Enemy.GroupType g, GroupIndexPair[] groupIndices)
    {
        for (int i = 0; i < groupIndices.Length; ++i)
        {
            if (groupIndices[i].Key == g)
            {
                return groupIndices[i].Value;
            }
        }
        return -1;
    }
    private int GetEnemyGroupIndex(Enemy.GroupType g)
    {
        return GetEnemyGroupIndex(g, _indices);
    }
    public Enemy.GroupType[] GetEnemyGroups()
    {
        Enemy.GroupType[] groups = new Enemy.GroupType[_indices.Length];
        for (int i = 0; i < _indices.Length; ++i)
        {
            groups[i] = _indices[i].Key;
        }
        return groups;
    }
    public Affinity GetAffinity(Enemy.GroupType g1, Enemy.GroupType g2)
    {
        // A group with no entry in _indices, such as one added to the enum since the last resize,
        // reads as None against every group.
        int i1 = GetEnemyGroupIndex(g1);
        int i2 = GetEnemyGroupIndex(g2);
        if (i1 >= 0 && i2 >= 0)
        {
            return _matrix.GetValue(i1, i2);
        }
        return Affinity.None;
    }

    public void SetAffinity(Enemy.GroupType g1, Enemy.GroupType g2, Affinity affinity)
    {
        int i1 = GetEnemyGroupIndex(g1);
        int i2 = GetEnemyGroupIndex(g2);
        if (i1 >= 0 && i2 >= 0)
        {
            // Both orientations are written so that GetAffinity(a, b) and GetAffinity(b, a) always
            // agree.
            _matrix.SetValue(i1, i2, affinity);
            _matrix.SetValue(i2, i1, affinity);
        }
    }

    public void ResizeMatrix()
    {
        // Enum.GetValues returns values sorted by their numeric value, so the new rows follow that
        // order rather than the old mapping.
        Enemy.GroupType[] newGroups = (Enemy.GroupType[])Enum.GetValues(typeof(Enemy.GroupType));
        GroupIndexPair[] oldGroupIndex = _indices;
        Matrix oldGroupMatrix = _matrix;

        _indices = new GroupIndexPair[newGroups.Length];
        for (int i = 0; i < newGroups.Length; ++i)
        {
            _indices[i] = new GroupIndexPair(newGroups[i], i);
        }

        _matrix = new Matrix(newGroups.Length);
        for (int i = 0; i < newGroups.Length; ++i)
        {
            Enemy.GroupType g1 = newGroups[i];
            int gt1 = GetEnemyGroupIndex(g1);
            int oldgt1 = GetEnemyGroupIndex(g1, oldGroupIndex);
            for (int j = 0; j < newGroups.Length; ++j)
            {
                Enemy.GroupType g2 = newGroups[j];
                int gt2 = GetEnemyGroupIndex(g2);
                int oldgt2 = GetEnemyGroupIndex(g2, oldGroupIndex);
                Affinity a = Affinity.None;
                // A group absent from the old mapping has an old index of -1, so it gets None
                // against every other group.
                if (oldgt1 >= 0 && oldgt2 >= 0)
                {
                    a = oldGroupMatrix.GetValue(oldgt1, oldgt2);
                }
                _matrix.SetValue(gt1, gt2, a);
                _matrix.SetValue(gt2, gt1, a);
            }
        }
    }
}
