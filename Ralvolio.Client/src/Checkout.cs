/*
 * Holds a checkout reply from CheckoutRequest: the user, a message, a timestamp string and a
 * success flag.
 */
namespace Ralvolio.Client {
    public class Checkout {
        public string CheckoutUser { get; set; }
        public string Message { get; set; }
        public string CheckoutDatetime { get; set; }
        public bool Successful { get; set; }
        public Checkout () { }
    }
}
