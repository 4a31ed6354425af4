namespace WNS1020
{
    public class Signature
    {
        public string str_sign;
        public bool ok;
        public string hach;

        
        public Signature()
        {
            this.str_sign = "";
            this.ok = false;
        }

        public void Hachage()
        {
        }
    }
}
