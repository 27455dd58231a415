// Stand-in for the scanner service, a Java program outside this project: it says that it runs
// and waits until it is killed.
public class BrirotoScannerService {
    public static void main(String[] args) throws InterruptedException {
        System.out.println("BrirotoScannerService running");
        Thread.sleep(Long.MAX_VALUE);
    }
}
