using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.eSankey.Calculation.Engine.Solver
{
    /// <summary>
    /// One equation left = right of the system, with the element it belongs to.
    /// </summary>
    internal class Equation
    {
        public Equation(Expression left, Expression right, object owner, string description)
        {
            Left = left;
            Right = right;
            Owner = owner;
            Description = description;
            Left.CollectVariables(Variables);
            Right.CollectVariables(Variables);
        }

        public Expression Left { get; }
        public Expression Right { get; }
        public object Owner { get; }
        public string Description { get; }
        public HashSet<string> Variables { get; } = new HashSet<string>();

        public double Residual(Func<string, double> valueOf)
        {
            return Left.Evaluate(valueOf) - Right.Evaluate(valueOf);
        }

        /// <summary>
        /// The size of the equation's values, against which the tolerance is measured.
        /// </summary>
        public double Scale(Func<string, double> valueOf)
        {
            return Math.Max(1.0, Math.Max(Math.Abs(Left.Evaluate(valueOf)), Math.Abs(Right.Evaluate(valueOf))));
        }
    }

    /// <summary>
    /// A system of equations over named variables, some of them known. Solve first works through
    /// the equations that have a single unknown left; what remains (the loops of the net) is
    /// solved per connected group of equations with Newton's method, as long as a group has at
    /// least as many equations as unknowns. An equation counts as met when its residual is within
    /// the tolerance relative to the size of its values; Newton's method stops after the given
    /// number of loops.
    /// </summary>
    internal class EquationSystem
    {
        public Dictionary<string, double> Known { get; } = new Dictionary<string, double>();

        /// <summary>
        /// Start values for unknowns, 0 where none is given.
        /// </summary>
        public Dictionary<string, double> Guesses { get; } = new Dictionary<string, double>();

        public List<Equation> Equations { get; } = new List<Equation>();

        /// <summary>
        /// Equations whose variables are all known but which are not met.
        /// </summary>
        public List<Equation> Inconsistent { get; } = new List<Equation>();

        /// <summary>
        /// Equations of groups that did not converge within the loop limit.
        /// </summary>
        public List<Equation> NotConverged { get; } = new List<Equation>();

        public int Loops { get; private set; }

        public void Add(Expression left, Expression right, object owner, string description)
        {
            Equations.Add(new Equation(left, right, owner, description));
        }

        public bool IsKnown(string variable)
        {
            return Known.ContainsKey(variable);
        }

        public void Solve(double tolerance, int maxNumberOfLoops)
        {
            if (tolerance <= 0)
            {
                tolerance = 1e-10;
            }
            var pending = new List<Equation>(Equations);
            var failedGroups = new HashSet<Equation>();
            bool progress;
            do
            {
                progress = Propagate(pending, tolerance, maxNumberOfLoops);
                foreach (var group in GetGroups(pending.Where(e => !failedGroups.Contains(e))).ToList())
                {
                    var unknowns = group.SelectMany(e => e.Variables).Where(v => !Known.ContainsKey(v)).Distinct().ToList();
                    if (group.Count < unknowns.Count)
                    {
                        continue;
                    }
                    if (SolveGroup(group, unknowns, tolerance, maxNumberOfLoops))
                    {
                        progress = true;
                    }
                    else
                    {
                        failedGroups.UnionWith(group);
                        NotConverged.AddRange(group);
                    }
                }
                pending.RemoveAll(e => e.Variables.All(Known.ContainsKey));
            }
            while (progress && pending.Count > 0);

            foreach (var equation in Equations.Where(e => e.Variables.All(Known.ContainsKey)))
            {
                var valueOf = (Func<string, double>)(v => Known[v]);
                var residual = equation.Residual(valueOf);
                if (double.IsNaN(residual) || Math.Abs(residual) > tolerance * equation.Scale(valueOf))
                {
                    Inconsistent.Add(equation);
                }
            }
        }

        /// <summary>
        /// Solves every equation that has one unknown left, until none is left; true when any
        /// variable became known.
        /// </summary>
        private bool Propagate(List<Equation> pending, double tolerance, int maxNumberOfLoops)
        {
            var any = false;
            bool changed;
            do
            {
                changed = false;
                foreach (var equation in pending.ToList())
                {
                    var unknowns = equation.Variables.Where(v => !Known.ContainsKey(v)).ToList();
                    if (unknowns.Count == 0)
                    {
                        pending.Remove(equation);
                    }
                    else if (unknowns.Count == 1 && SolveSingle(equation, unknowns[0], tolerance, maxNumberOfLoops, out var value))
                    {
                        Known[unknowns[0]] = value;
                        pending.Remove(equation);
                        changed = true;
                        any = true;
                    }
                }
            }
            while (changed);
            return any;
        }

        /// <summary>
        /// Finds the value of the one unknown with Newton's method on a numeric slope; a linear
        /// equation is solved in the first step.
        /// </summary>
        private bool SolveSingle(Equation equation, string unknown, double tolerance, int maxNumberOfLoops, out double value)
        {
            value = GetGuess(unknown);
            for (var i = 0; i < Math.Max(1, maxNumberOfLoops); i++)
            {
                var x = value;
                Func<string, double> at = v => v == unknown ? x : Known[v];
                var f = equation.Residual(at);
                if (double.IsNaN(f) || double.IsInfinity(f))
                {
                    return false;
                }
                if (Math.Abs(f) <= tolerance * equation.Scale(at))
                {
                    return true;
                }
                var h = 1e-6 * Math.Max(1.0, Math.Abs(x));
                var xh = x + h;
                var slope = (equation.Residual(v => v == unknown ? xh : Known[v]) - f) / h;
                if (slope == 0 || double.IsNaN(slope))
                {
                    return false;
                }
                value = x - f / slope;
            }
            var result = value;
            Func<string, double> last = v => v == unknown ? result : Known[v];
            var residual = equation.Residual(last);
            return !double.IsNaN(residual) && Math.Abs(residual) <= tolerance * equation.Scale(last);
        }

        /// <summary>
        /// Newton's method (least squares where a group has more equations than unknowns) with a
        /// numeric Jacobian, counted against the loop limit.
        /// </summary>
        private bool SolveGroup(List<Equation> group, List<string> unknowns, double tolerance, int maxNumberOfLoops)
        {
            var x = unknowns.Select(GetGuess).ToArray();
            var index = unknowns.Select((u, i) => new { u, i }).ToDictionary(p => p.u, p => p.i);
            Func<double[], Func<string, double>> values = point => v => index.TryGetValue(v, out var i) ? point[i] : Known[v];

            for (var loop = 0; loop < Math.Max(1, maxNumberOfLoops); loop++)
            {
                Loops++;
                var valueOf = values(x);
                var f = group.Select(e => e.Residual(valueOf)).ToArray();
                if (f.Any(r => double.IsNaN(r) || double.IsInfinity(r)))
                {
                    return false;
                }
                if (group.Select((e, i) => Math.Abs(f[i]) <= tolerance * e.Scale(valueOf)).All(ok => ok))
                {
                    for (var i = 0; i < unknowns.Count; i++)
                    {
                        Known[unknowns[i]] = x[i];
                    }
                    return true;
                }

                var jacobian = new double[group.Count, unknowns.Count];
                for (var j = 0; j < unknowns.Count; j++)
                {
                    var shifted = (double[])x.Clone();
                    var h = 1e-6 * Math.Max(1.0, Math.Abs(x[j]));
                    shifted[j] += h;
                    var shiftedValueOf = values(shifted);
                    for (var i = 0; i < group.Count; i++)
                    {
                        jacobian[i, j] = (group[i].Residual(shiftedValueOf) - f[i]) / h;
                    }
                }

                // Normal equations J'J dx = -J'f give the Newton step for a square group and the
                // least squares step for a group with more equations.
                var n = unknowns.Count;
                var a = new double[n, n];
                var b = new double[n];
                for (var r = 0; r < n; r++)
                {
                    for (var c = 0; c < n; c++)
                    {
                        for (var i = 0; i < group.Count; i++)
                        {
                            a[r, c] += jacobian[i, r] * jacobian[i, c];
                        }
                    }
                    for (var i = 0; i < group.Count; i++)
                    {
                        b[r] -= jacobian[i, r] * f[i];
                    }
                }
                var step = SolveLinear(a, b);
                if (step == null)
                {
                    return false;
                }
                for (var j = 0; j < n; j++)
                {
                    x[j] += step[j];
                }
            }
            return false;
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting; null for a singular matrix.
        /// </summary>
        private static double[] SolveLinear(double[,] a, double[] b)
        {
            var n = b.Length;
            var scale = 0.0;
            foreach (var value in a)
            {
                scale = Math.Max(scale, Math.Abs(value));
            }
            for (var col = 0; col < n; col++)
            {
                var pivot = col;
                for (var row = col + 1; row < n; row++)
                {
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                if (Math.Abs(a[pivot, col]) <= 1e-12 * Math.Max(scale, 1e-300))
                {
                    return null;
                }
                if (pivot != col)
                {
                    for (var k = 0; k < n; k++)
                    {
                        var t = a[col, k];
                        a[col, k] = a[pivot, k];
                        a[pivot, k] = t;
                    }
                    var tb = b[col];
                    b[col] = b[pivot];
                    b[pivot] = tb;
                }
                for (var row = col + 1; row < n; row++)
                {
                    var factor = a[row, col] / a[col, col];
                    for (var k = col; k < n; k++)
                    {
                        a[row, k] -= factor * a[col, k];
                    }
                    b[row] -= factor * b[col];
                }
            }
            var x = new double[n];
            for (var row = n - 1; row >= 0; row--)
            {
                var sum = b[row];
                for (var k = row + 1; k < n; k++)
                {
                    sum -= a[row, k] * x[k];
                }
                x[row] = sum / a[row, row];
            }
            return x;
        }

        private double GetGuess(string variable)
        {
            return Guesses.TryGetValue(variable, out var guess) ? guess : 0.0;
        }

        /// <summary>
        /// Splits equations into groups that share unknowns.
        /// </summary>
        private IEnumerable<List<Equation>> GetGroups(IEnumerable<Equation> equations)
        {
            var open = equations.Where(e => e.Variables.Any(v => !Known.ContainsKey(v))).ToList();
            while (open.Count > 0)
            {
                var group = new List<Equation> { open[0] };
                open.RemoveAt(0);
                var unknowns = new HashSet<string>(group[0].Variables.Where(v => !Known.ContainsKey(v)));
                bool grown;
                do
                {
                    grown = false;
                    foreach (var equation in open.ToList())
                    {
                        if (equation.Variables.Any(unknowns.Contains))
                        {
                            group.Add(equation);
                            open.Remove(equation);
                            unknowns.UnionWith(equation.Variables.Where(v => !Known.ContainsKey(v)));
                            grown = true;
                        }
                    }
                }
                while (grown);
                yield return group;
            }
        }
    }
}
