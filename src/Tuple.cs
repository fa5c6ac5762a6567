/// <summary>
/// a tuple class with two members.
/// </summary>
/// <typeparam name="T1">type of the first member.</typeparam>
/// <typeparam name="T2">type of the second member.</typeparam>
public class Tuple<T1, T2>
{

    /// <summary>
    /// initialize an instance of tuple with its members.
    /// </summary>
    /// <param name="first">first.</param>
    /// <param name="second">second.</param>
    public Tuple(T1 first, T2 second)
    {
        // The members are set only here. The private setters fix them after construction, but a
        // reference-type member can still change through its own members.
        First = first;
        Second = second;
    }

    public T1 First
    {
        get;
        private set;
    }

    public T2 Second
    {
        get;
        private set;
    }
}

/// <summary>
/// a tuple class with three members.
/// </summary>
/// <typeparam name="T1">type of the first member.</typeparam>
/// <typeparam name="T2">type of the second member.</typeparam>
/// <typeparam name="T3">type of the third member.</typeparam>
public class Tuple<T1, T2, T3> : Tuple<T1, T2>
{
    /// <summary>
    /// initialize an instance of tuple with its members.
    /// </summary>
    /// <param name="first">first.</param>
    /// <param name="second">second.</param>
    /// <param name="third">third.</param>
    public Tuple(T1 first, T2 second, T3 third)
        : base(first, second)
    {

        // The base constructor has already set First and Second. Because this type derives from
        // the pair, a triple can be passed where a Tuple<T1, T2> is expected.
        Third = third;

    }

    public T3 Third
    {
        get;
        private set;
    }
}
